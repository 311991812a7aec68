/*
 * Shows one result row by writing card text into each slot and starting an optional particle
 * effect. It then sets an optional flush sprite from the first card and activates the row.
 */
namespace PointGame
{
    using UnityEngine;
    using UnityEngine.UI;

    public class UIPointResultItem : MonoBehaviour
    {
        [SerializeField]
        private Text[] mPokerArray;
        [SerializeField]
        private Image mFlushImage;
        [SerializeField]
        private GameObject mPaticObj;

        private void Start()
        {
        }

        private void OnEnable()
        {
        }

        private void OnDisable()
        {
        }

        private void OnDestroy()
        {
            this.mPokerArray = null;
            this.mFlushImage = null;
            this.mPaticObj = null;
        }

        public void Show(int[] cards, int type)
        {
            // The loop runs over the slots, not the cards, so extra cards are ignored. With 5
            // slots and 3 cards, two errors are logged and those two slots keep their old text.
            for (int i = 0; i < this.mPokerArray.Length; i++)
            {
                if (i < cards.Length)
                {
                    this.mPokerArray[i].text = PokerUtil.GetCardText(cards[i]);
                }
                else
                {
                    Debug.LogError("数据不一致 ！！！");
                }
            }
            if (this.mPaticObj != null)
            {
                ParticleSystem particle;
                // The object is activated before Play so the particle system can run.
                this.mPaticObj.SetActive(true);
                if ((particle = this.mPaticObj.GetComponent<ParticleSystem>()) != null)
                {
                    particle.Play();
                }
            }
            if (this.mFlushImage != null)
            {
                // cards[0] throws on an empty array whenever a flush image is assigned.
                this.mFlushImage.sprite = PokerUtil.GetFlushSprite(cards[0]);
            }
            base.gameObject.SetActive(true);
        }
    }
}
