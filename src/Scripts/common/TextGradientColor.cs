/*
 * Recolors a UI Text with a Gradient by rebuilding the mesh that UGUI passes to ModifyMesh.
 * ApplyGradient copies the vertex stream, treats each group of six vertices as one letter quad and
 * picks four corners from it. It then cuts the quad into one band for each pair of neighbouring
 * color keys, using GetGradientByTime for the cut vertices and SetVertexColor or MultiplyColor for
 * colors. Finally it adds triangles over the new vertices in the order they were written.
 * gradientColor, isMultiplyTextColor and isVertical are read again on every rebuild.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UI.Extension
{
	[AddComponentMenu("UI/字体进行渐变", 777)]
	[RequireComponent(typeof(Text))]
	public class TextGradientColor : BaseMeshEffect
	{
		#region 成员变量

		/// <summary>
		/// Its color keys give both the colors and the places where the bands are cut, since each
		/// key's time is used as the blend point between corners.
		/// </summary>
		public Gradient gradientColor = new Gradient ();
		//文字的颜色是否乘顶点颜色
		public bool isMultiplyTextColor = false;
		/// <summary>
		/// Only changes which of the six stream slots are taken as each corner, and so the axis
		/// along which the bands run.
		/// </summary>
		public bool isVertical = true;

		#endregion

		protected TextGradientColor ()
		{
		}

		#region 私有方法

		/// <summary>
		/// 给定两个顶点，以及一个时间点，通过插值获取指定时间点的顶点信息
		/// </summary>
		/// <returns>时间点的顶点信息</returns>
		/// <param name="v1">V1.</param>
		/// <param name="v2">V2.</param>
		/// <param name="time">Time.</param>
		private  UIVertex GetGradientByTime (UIVertex v1, UIVertex v2, float time)
		{
			UIVertex vert = new UIVertex ();
			vert.normal = Vector3.Lerp (v1.normal, v2.normal, time);
			// Every attribute is a straight linear blend at time, so a cut vertex lies that
			// fraction of the way between the two given corners.
			vert.position = Vector3.Lerp (v1.position, v2.position, time);
			vert.tangent = Vector4.Lerp (v1.tangent, v2.tangent, time);
			vert.uv0 = Vector2.Lerp (v1.uv0, v2.uv0, time);
			vert.uv1 = Vector2.Lerp (v1.uv1, v2.uv1, time);
			vert.color = gradientColor.Evaluate (time);
			// With multiplying on, the blended vertex color is scaled by the gradient color at
			// time; otherwise the gradient color alone is used.
			if (isMultiplyTextColor) {
				var vertexcolor = Color.Lerp(v1.color,v2.color,time);
				vert.color = MultiplyColor((Color32)vertexcolor,gradientColor.Evaluate (time));
			} else {
				vert.color = gradientColor.Evaluate (time);
			}
			return vert;
		}


		#endregion

		#region 公共方法

		/// <summary>
		/// Modifies the mesh.
		/// </summary>
		/// <param name="helper">Helper.</param>
		public override void ModifyMesh (VertexHelper helper)
		{
			// When the component is not active, the mesh stays exactly as Text built it.
			if (!IsActive ()) {
				return;
			}
			ApplyGradient (helper);
		}

		private void ApplyGradient (VertexHelper helper)
		{
			//将顶点缓存数据转化为顶点列表
			List<UIVertex> vertexs = new List<UIVertex> (helper.currentVertCount);
			// The stream is a triangle list, two triangles and six vertices per quad, which is
			// what the stride of six below depends on.
			helper.GetUIVertexStream (vertexs);
			//顶点缓存构造前先清空数据
			helper.Clear ();
            // Nothing is added back at this point; the loop below refills the helper from the
            // copied list.
            int VertsPerLetter = 6;

            for (int i=0;i< vertexs.Count;i+= VertsPerLetter)
            {
                UIVertex leftBot;
                UIVertex leftTop;
                UIVertex rightTop;
                UIVertex rightBot;
                // In both modes the leftBot/leftTop pair takes the first key's color and
                // rightTop/rightBot takes the last key's color.
                if (isVertical) {
		     		leftBot = vertexs[i];
			        leftTop = vertexs[i+1];
			        rightTop = vertexs[i+4];
			        rightBot = vertexs[i+3];
                }
                else
                {
			        leftBot = vertexs[i];
			        rightBot = vertexs[i+2];
			        leftTop = vertexs[i+4];
			        rightTop = vertexs[i+1];
                }

                // These keep the original starting edge, so each middle key's time is measured
                // across the whole quad and not from the previous cut.
                UIVertex startBot = leftBot;
                UIVertex startTop = leftTop;
                for (int index = 0; index < gradientColor.colorKeys.Length; ++index)
                {
                    //根据配置的颜色变换的关键帧进行逐个设置顶点颜色
                    var v = gradientColor.colorKeys[index];
                    // Key 0 only colors the starting edge; no vertices are written until a later
                    // key.
                    if (index == 0)
                    {
                        SetVertexColor(ref leftBot, v.color);
                        SetVertexColor(ref leftTop, v.color);
                    }
                    else if (index == gradientColor.colorKeys.Length - 1)
                    {
                        // The last key closes the final band onto the far edge as two triangles:
                        // leftBot, leftTop, rightBot and rightBot, rightTop, leftBot.
                        SetVertexColor(ref rightTop, v.color);
                        SetVertexColor(ref rightBot, v.color);

                        helper.AddVert(leftBot);
                        helper.AddVert(leftTop);
                        helper.AddVert(rightBot);
                        helper.AddVert(rightBot);
                        helper.AddVert(rightTop);
                        helper.AddVert(leftBot);

                    }
                    else
                    {
                        // A middle key cuts the quad at v.time, writes the band up to the cut, and
                        // the cut becomes the next band's start edge; with keys at 0, 0.5 and 1 a
                        // letter gets two bands and 12 vertices.
                        var rightMid = GetGradientByTime(startTop, rightBot, v.time);
                        helper.AddVert(leftBot);
                        helper.AddVert(leftTop);
                        helper.AddVert(rightMid);

                        var leftMid = GetGradientByTime(startBot, rightTop, v.time);

                        helper.AddVert(rightMid);
                        helper.AddVert(leftMid);
                        helper.AddVert(leftBot);

                        leftBot = leftMid;
                        leftTop = rightMid;
                    }
                }
            }

            // Each letter wrote (keys - 1) bands of six vertices; with 3 keys introVerts is 12, so
            // each letter gets 4 triangles made from consecutive vertex triples.
            int introVerts = (gradientColor.colorKeys.Length - 1) * 2 * 3;
            for (int i=0; i< helper.currentVertCount; i+= introVerts)
            {
                for(int j=0;j<introVerts;j+=3)
                    helper.AddTriangle (i+j, i + j + 1, i + j +2);
            }
        }

		/// <summary>
		/// 重新设置顶点颜色,如果文字要乘顶点颜色则去乘,如果文字颜色不乘则直接设置
		/// </summary>
		private UIVertex SetVertexColor (ref UIVertex v, Color color)
		{
			if (isMultiplyTextColor) {
				v.color = MultiplyColor (v.color, color);
			} else {
				v.color = color;
			}
			return v;
		}

		/// <summary>
		/// 颜色乘法（转化到0-256区间进行逐项相乘,32位长度应该够用防溢出）
		/// </summary>
		/// <returns>The color.</returns>
		/// <param name="c1">C1.</param>
		/// <param name="c2">C2.</param>
		public static Color32 MultiplyColor(Color32 c1,Color32 c2)
		{
			// Shifting by 8 divides by 256 rather than 255, so white times white gives 255 * 255 =
			// 65025, and 65025 >> 8 = 254; the largest product, 65025, fits easily in an int.
			c1.r = (byte)(((int)c1.r *(int)c2.r) >> 8);
			c1.g = (byte)(((int)c1.g *(int)c2.g) >> 8);
			c1.b = (byte)(((int)c1.b *(int)c2.b) >> 8);
			c1.a = (byte)(((int)c1.a *(int)c2.a) >> 8);
			return c1;
		}

		#endregion
	}
}
