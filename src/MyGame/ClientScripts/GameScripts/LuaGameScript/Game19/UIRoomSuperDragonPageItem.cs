/*
 * A room list row for the super dragon lobby that fills its data through the Game20 base item and
 * shows its background only on even rows, which stripes the list.
 */
namespace Game19
{
    using UnityEngine;
    using UnityEngine.UI;

    internal class UIRoomSuperDragonPageItem : Game20.UIRoomSDDeluxePageItem {

        internal override bool bivd(int index, int number, string text)
        {
            bool result = base.SetData(index, number, text);
            // bivd also fills data through base.SetData, so both entry points act alike: index 0
            // and 2 show the background, while 1 hides it.
            this.m_BkgImage.enabled = index % 2 == 0;
            return result;
        }

        internal override bool SetData(int index, int number, string text)
        {
            bool result = base.SetData(index, number, text);
            this.m_BkgImage.enabled = index % 2 == 0;
            return result;
        }
    }
}
