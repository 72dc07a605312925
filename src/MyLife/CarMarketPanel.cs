/*
 * Fills a list with one brand's cars and opens a detail dialog for a tapped car, with loan, cash
 * and cancel options. Both purchase paths end in BuyCarResult. The cash path checks and debits
 * money itself, then calls it directly. The loan path passes BuyCarResult to BankAccount.Loan as a
 * callback, with the car as user data. BuyCarResult records the car's InstanceID, logs history,
 * queues a confirmation dialog and refreshes CarPanel.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace MyLife
{
    /// <summary>
    /// 汽车市场面板
    /// </summary>
    public class CarMarketPanel : Panel
    {
        public ScrollRect CarMarketPanelScrollRect;
        public GameObject CarPrefab;
        public CarPanel CarPanel;

        public void Refesh(Brand brand)
        {
            // Every child is hidden first, and only the items for this brand are reactivated
            // below. Showing a 5-car brand and then a 3-car brand leaves the extra items hidden.
            foreach (Transform child in CarMarketPanelScrollRect.content)
            {
                child.gameObject.SetActive(false);
            }
            for (int i = 0; i < brand.Cars.Count; i++)
            {
                var car = brand.Cars[i];
                // Looks for an existing child named by the index ("0", "1", ...). A new item is
                // made from CarPrefab only when no child has that name.
                var carObj = CarMarketPanelScrollRect.content.Find(i + string.Empty);
                if (carObj == null)
                {
                    carObj = Instantiate(CarPrefab, CarMarketPanelScrollRect.content).transform;
                }
                carObj.gameObject.SetActive(true);
                carObj.Find("Name").GetComponent<Text>().text = car.Name;
                carObj.Find("Image").GetComponent<Image>().color = car.Color;
                carObj.Find("Money").GetComponent<Text>().text = Utility.Text.FormatNumber(Localization.L.GetString("¥{0}"), car.Price);
                // car is declared inside the loop body, so each button's lambda keeps its own car.
                carObj.GetComponent<Button>().onClick.AddListener(() =>
                {
                    ShowCar(car);
                });
            }
        }

        public void ShowCar(Car car)
        {
            // Each option handler below destroys customBg before it acts, so the dialog closes
            // whatever the choice.
            var customBg = Instantiate(MonoSingleton<GameCanvas>.Instance().CustomDialog, MonoSingleton<GameCanvas>.Instance().DialogContainer);
            var dialog = customBg.transform.Find("Dialog");
            dialog.Find("Header").GetComponent<Text>().text = Localization.L.GetString("车");
            dialog.Find("Title").GetComponent<Text>().text = car.Name;
            var content = dialog.Find("Content");
            var text = Instantiate(MonoSingleton<GameCanvas>.Instance().Text, content);
            text.text = Utility.Text.Format(Localization.L.GetString("价格：{0}"), Utility.Text.FormatNumber("¥{0}", car.Price));
            var typeText = Instantiate(MonoSingleton<GameCanvas>.Instance().Text, content);
            typeText.text = Utility.Text.Format(Localization.L.GetString("类型：{0}"), car.Model);
            var costText = Instantiate(MonoSingleton<GameCanvas>.Instance().Text, content);
            costText.text = Utility.Text.Format(Localization.L.GetString("保养费：{0}"), Utility.Text.FormatNumber("¥{0}", car.MonthExpense));

            var optionContainer = dialog.Find("OptionContainer");
            var loanButton = Instantiate(MonoSingleton<GameCanvas>.Instance().Option, optionContainer);
            loanButton.transform.Find("Text").GetComponent<Text>().text = Localization.L.GetString("申请贷款");
            var cashButton = Instantiate(MonoSingleton<GameCanvas>.Instance().Option, optionContainer);
            cashButton.transform.Find("Text").GetComponent<Text>().text = Localization.L.GetString("现金支付");
            var cancel = Instantiate(MonoSingleton<GameCanvas>.Instance().Option, optionContainer);
            cancel.transform.Find("Text").GetComponent<Text>().text = Localization.L.GetString("我再想想");

            loanButton.GetComponent<Button>().onClick.AddListener(() =>
            {
                Destroy(customBg);
                // Whether the purchase went through arrives later as the callback's bool. The car
                // travels as userData, so BuyCarResult can recover it.
                Singleton<UserInfo>.Instance.Me.BankAccount.Loan(car.Name, car.Price, Singleton<UserInfo>.Instance.Me, BuyCarResult, car);
            });
            cashButton.GetComponent<Button>().onClick.AddListener(() =>
            {
                Destroy(customBg);
                // The check allows an exact match. With Money 50000 and Price 50000 the purchase
                // succeeds and leaves 0.
                if (Singleton<UserInfo>.Instance.Money >= car.Price)
                {
                    Singleton<UserInfo>.Instance.UpdateMoney(-car.Price);
                    // The car is passed as userData so the call has the same shape as the loan
                    // callback.
                    BuyCarResult(true,car);
                }
                else
                {
                    MonoSingleton<Dialog>.Instance().ShowNoMoneyDialog();
                }
            });
            cancel.GetComponent<Button>().onClick.AddListener(() =>
            {
                Destroy(customBg);
            });

            MonoSingleton<Dialog>.Instance().AddLast(customBg, AnimType.Scale);
        }

        /// <summary>
        /// 购车
        /// </summary>
        public void BuyCarResult(bool result, System.Object userData)
        {
            // Because of the as cast, a non-Car userData or a false result shows nothing and adds
            // nothing.
            var car = userData as Car;
            if (result && car != null)
            {
                // Only the car's InstanceID is stored in the player's list, not the Car object.
                Singleton<UserInfo>.Instance.Me.MyCars.Add(car.InstanceID);
                var customBg = Instantiate(MonoSingleton<GameCanvas>.Instance().CustomDialogTapDestroy, MonoSingleton<GameCanvas>.Instance().DialogContainer);
                var dialog = customBg.transform.Find("Dialog");
                dialog.Find("Header").GetComponent<Text>().text = Localization.L.GetString("财产");
                dialog.Find("Title").GetComponent<Text>().text = Localization.L.GetString("新车！");
                var content = dialog.Find("Content");
                var text = Instantiate(MonoSingleton<GameCanvas>.Instance().Text, content);
                text.text = Utility.Text.Format(Localization.L.GetString("喜提新车{0}"), car.Name);
                var eventContent = Utility.Text.Format(Localization.L.GetString("我买了一辆{0}"), car.Name);
                MonoSingleton<HistoryRecord>.Instance().Append(eventContent);

                MonoSingleton<Dialog>.Instance().AddLast(customBg, AnimType.Scale);
                // Refreshed after the ID is added so that CarPanel includes the new car.
                CarPanel.RefeshMyCar();
            }
        }
    }
}
