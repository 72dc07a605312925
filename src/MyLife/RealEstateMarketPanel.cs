/*
 * Shows one developer's properties for sale and handles buying them. Refesh hides all rows, then
 * for each property finds a row by index name or creates one and fills name, room counts, picture
 * and price. Clicking a row opens a purchase dialog offering a loan, cash or cancel; both purchase
 * paths end in BuyRealEstateResult. That method stores the property ID, shows a confirmation
 * dialog, appends a history line and refreshes the owned-property panel.
 */
using Localization;
using UnityEngine;
using UnityEngine.UI;

namespace MyLife
{
    public class RealEstateMarketPanel : Panel
    {
        public ScrollRect RealEstateMarketPanelScrollRect;
        public GameObject RealEstatePrefab;
        public RealEstatePanel RealEstatePanel;

        public void Refesh(RealEstateDevelopers developers)
        {
            // Unlike the owned lists, no "Function" child is spared here; rows beyond the new
            // listing count stay hidden.
            foreach (Transform child in RealEstateMarketPanelScrollRect.content)
            {
                child.gameObject.SetActive(false);
            }
            for (var index = 0; index < developers.RealEstates.Count; index++)
            {
                var realEstate = developers.RealEstates[index];
                var t = RealEstateMarketPanelScrollRect.content.Find($"{index}");
                if (t == null)
                {
                    t = Instantiate(RealEstatePrefab, RealEstateMarketPanelScrollRect.content).transform;
                }
                t.gameObject.SetActive(true);
                t.Find("Name").GetComponent<Text>().text = realEstate.Name;
                // The three BrLrBa components fill the three placeholders in order, e.g. (3, 2, 1)
                // gives "3室 2厅 1卫".
                t.Find("Type").GetComponent<Text>().text = Utility.Text.Format(L.GetString("{0}室 {1}厅 {2}卫"), realEstate.BrLrBa.x, realEstate.BrLrBa.y, realEstate.BrLrBa.z);
                t.Find("Image").GetComponent<Image>().sprite = realEstate.RealEstateSprite;
                // PriceRange.x serves as the price for the listing, the dialog, the loan amount,
                // the cash charge and the later sale; the .y component is not read in this panel.
                var money = realEstate.PriceRange.x;
                t.Find("Money").GetComponent<Text>().text = Utility.Text.FormatNumber("¥{0}", money);
                t.GetComponent<Button>().onClick.RemoveAllListeners();
                t.GetComponent<Button>().onClick.AddListener(() =>
                {
                    ShowRealEstates(realEstate);
                });
            }
        }

        public void ShowRealEstates(RealEstate realEstate)
        {
            // A new dialog instance is built on each click; all three options destroy it before
            // acting.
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
            var loanButton = Instantiate(MonoSingleton<GameCanvas>.Instance().Option, optionContainer);
            loanButton.transform.Find("Text").GetComponent<Text>().text = L.GetString("申请贷款");
            var cashButton = Instantiate(MonoSingleton<GameCanvas>.Instance().Option, optionContainer);
            cashButton.transform.Find("Text").GetComponent<Text>().text = L.GetString("现金支付");
            var cancelButton = Instantiate(MonoSingleton<GameCanvas>.Instance().Option, optionContainer);
            cancelButton.transform.Find("Text").GetComponent<Text>().text = L.GetString("我再想想");
            loanButton.GetComponent<Button>().onClick.AddListener(() =>
            {
                Destroy(customBg);
                // The loan call receives BuyRealEstateResult as its callback and realEstate as the
                // object it hands back, so the purchase is recorded only when that callback
                // reports success.
                Singleton<UserInfo>.Instance.Me.BankAccount.Loan(realEstate.Name, realEstate.PriceRange.x,
                    Singleton<UserInfo>.Instance.Me, BuyRealEstateResult, realEstate);
            });
            cashButton.GetComponent<Button>().onClick.AddListener(() =>
            {
                Destroy(customBg);
                // The >= test lets exact funds buy: with 500000 in hand and a price of 500000 the
                // purchase goes through, and UpdateMoney receives -500000.
                if (Singleton<UserInfo>.Instance.Money >= realEstate.PriceRange.x)
                {
                    Singleton<UserInfo>.Instance.UpdateMoney(-realEstate.PriceRange.x);
                    BuyRealEstateResult(true, realEstate);
                }
                else
                {
                    // Nothing is charged or recorded when funds are short.
                    MonoSingleton<Dialog>.Instance().ShowNoMoneyDialog();
                }
            });
            cancelButton.GetComponent<Button>().onClick.AddListener(() =>
            {
                Destroy(customBg);
            });
            MonoSingleton<Dialog>.Instance().AddLast(customBg, AnimType.Scale);
        }

        /// <summary>
        /// Called by both purchase paths; a false result, a null userData or one that is not a
        /// RealEstate does nothing.
        /// </summary>
        public void BuyRealEstateResult(bool result, object userData)
        {
            var realEstate = userData as RealEstate;
            if (result && realEstate != null)
            {
                // There is no Contains check here, so buying the same listing again stores its ID
                // again.
                Singleton<UserInfo>.Instance.Me.MyEstates.Add(realEstate.InstanceID);
                // Uses the CustomDialogTapDestroy template instead of CustomDialog and adds no
                // option buttons, as it only confirms the purchase.
                var customBg = Instantiate(MonoSingleton<GameCanvas>.Instance().CustomDialogTapDestroy,
                    MonoSingleton<GameCanvas>.Instance().DialogContainer);
                var dialog = customBg.transform.Find("Dialog");
                dialog.Find("Header").GetComponent<Text>().text = L.GetString("财产");
                dialog.Find("Title").GetComponent<Text>().text = L.GetString("新的房产！");
                var content = dialog.Find("Content");
                var text = Instantiate(MonoSingleton<GameCanvas>.Instance().Text, content);
                text.text = Utility.Text.Format(L.GetString("喜获新房{0}"), realEstate.Name);
                var historyText = Utility.Text.Format(L.GetString("我买了一套{0}"), realEstate.Name);
                MonoSingleton<HistoryRecord>.Instance().Append(historyText);
                MonoSingleton<Dialog>.Instance().AddLast(customBg, AnimType.Scale);
                // Refreshing the owned list makes the new property appear; if that panel has not
                // started yet the call returns early and its own Start fills the list.
                RealEstatePanel.RefeshMyRealEstate();
            }
        }
    }
}
