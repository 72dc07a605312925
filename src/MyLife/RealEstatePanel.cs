/*
 * Lists the player's owned properties as rows and lets each be sold from a detail dialog.
 * RefeshMyRealEstate hides all content children except "Function", resolves each stored property
 * ID through the real estate database and fills a row found by index name or newly instantiated
 * with name, room counts and picture. The sell option removes the ID, credits the price through
 * Asset.Sell and refreshes. The market panel also calls the refresh after a purchase, and the
 * m_IsStart flag turns every call made before Start into a no-op.
 */
using System;
using DG.Tweening;
using Localization;
using UnityEngine;
using UnityEngine.UI;

namespace MyLife
{
    public class RealEstatePanel : Panel
    {
        public ScrollRect RealEstatePanelScrollRect;
        public GameObject MyRealEstatePrefab;

        /// <summary>
        /// Set only in Start; guards the refresh because OnEnable runs before Start on first
        /// activation and because the market panel may call the refresh before this panel has
        /// started.
        /// </summary>
        private bool m_IsStart;

        private void Start()
        {
            m_IsStart = true;
            RefeshMyRealEstate();
        }

        private void OnEnable()
        {
            // Rebuilds the list whenever the panel is re-enabled so changes made while it was
            // hidden appear.
            RefeshMyRealEstate();
        }

        public void RefeshMyRealEstate()
        {
            if (!m_IsStart)
            {
                return;
            }

            var realEstateDatabase = Singleton<Database>.Instance.GetDatabase<RealEstateDatabase>();
            foreach (Transform child in RealEstatePanelScrollRect.content)
            {
                // The "Function" child stays visible; every other row is hidden and reactivated
                // only if still owned.
                if (child.name == "Function")
                {
                    continue;
                }
                child.gameObject.SetActive(false);
            }
            // Row names follow positions in MyEstates, so an ID the database cannot resolve leaves
            // a gap: IDs [a, unknown, c] fill rows "0" and "2".
            for (var index = 0; index < Singleton<UserInfo>.Instance.Me.MyEstates.Count; index++)
            {
                var myEstate = Singleton<UserInfo>.Instance.Me.MyEstates[index];
                var realEstate = realEstateDatabase.FindRealEstate(myEstate);
                if (realEstate == null)
                {
                    continue;
                }
                var t = RealEstatePanelScrollRect.content.Find($"{index}");
                if (t == null)
                {
                    t = Instantiate(MyRealEstatePrefab, RealEstatePanelScrollRect.content).transform;
                }
                t.Find("Name").GetComponent<Text>().text = realEstate.Name;
                t.Find("Type").GetComponent<Text>().text = Utility.Text.Format(L.GetString("{0}室 {1}厅 {2}卫"), realEstate.BrLrBa.x, realEstate.BrLrBa.y, realEstate.BrLrBa.z);
                t.Find("Image").GetComponent<Image>().sprite = realEstate.RealEstateSprite;
                // Clearing first keeps a found row from also opening the dialog of the property it
                // showed before.
                t.GetComponent<Button>().onClick.RemoveAllListeners();
                t.GetComponent<Button>().onClick.AddListener(() =>
                {
                    ShowRealEstateDialog(realEstate);
                });
                t.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// The dialog shows the same PriceRange.x value and room counts as the market listing; both
        /// options destroy the dialog instance.
        /// </summary>
        public void ShowRealEstateDialog(RealEstate realEstate)
        {
            var customBg = Instantiate(MonoSingleton<GameCanvas>.Instance().CustomDialog,
                MonoSingleton<GameCanvas>.Instance().DialogContainer);
            var dialog = customBg.transform.Find("Dialog");
            dialog.Find("Header").GetComponent<Text>().text = L.GetString("房地产");
            dialog.Find("Title").GetComponent<Text>().text = realEstate.Name;
            var content = dialog.Find("Content");
            var text1 = Instantiate(MonoSingleton<GameCanvas>.Instance().Text,content);
            text1.text = Utility.Text.Format(L.GetString("价值：{0}"), Utility.Text.FormatNumber("¥{0}", realEstate.PriceRange.x));
            var text2 = Instantiate(MonoSingleton<GameCanvas>.Instance().Text,content);
            text2.text = Utility.Text.Format(L.GetString("{0}室 {1}厅 {2}卫"), realEstate.BrLrBa.x, realEstate.BrLrBa.y, realEstate.BrLrBa.z);
            var optionContainer = dialog.Find("OptionContainer");
            var sellButton = Instantiate(MonoSingleton<GameCanvas>.Instance().Option, optionContainer);
            sellButton.transform.Find("Text").GetComponent<Text>().text = L.GetString("出售");
            sellButton.GetComponent<Button>().onClick.AddListener(() =>
            {
                Destroy(customBg);
                SellRealEstate(realEstate);
            });
            var cancelButton = Instantiate(MonoSingleton<GameCanvas>.Instance().Option, optionContainer);
            cancelButton.transform.Find("Text").GetComponent<Text>().text = L.GetString("我再想想");
            cancelButton.GetComponent<Button>().onClick.AddListener(() =>
            {
                Destroy(customBg);
            });
            MonoSingleton<Dialog>.Instance().AddLast(customBg, AnimType.Scale);
        }

        public void SellRealEstate(RealEstate realEstate)
        {
            // The Contains check makes a second sell of the same property do nothing, for example
            // from a second open dialog.
            if (Singleton<UserInfo>.Instance.Me.MyEstates.Contains(realEstate.InstanceID))
            {
                Singleton<UserInfo>.Instance.Me.MyEstates.Remove(realEstate.InstanceID);
                // The amount passed to Asset.Sell is PriceRange.x, the same value the market
                // charged: a property bought at 800000 is sold with 800000.
                Asset.Sell(realEstate.Name, realEstate.PriceRange.x);
                RefeshMyRealEstate();
            }
        }
    }
}
