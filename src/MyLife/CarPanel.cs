/*
 * Lists the player's owned cars as clickable rows in a scroll view and lets each one be sold from
 * a detail dialog. A refresh hides every content child except one named "Function", then walks the
 * player's car IDs, resolves each through the car database and fills a row looked up by its index
 * name, creating one when none is found. Clicking a row opens a dialog whose sell option removes
 * the car ID, credits the sale through Asset.Sell and refreshes the list again. Refreshes are
 * ignored until Start has run.
 */
using System;
using DG.Tweening;
using Localization;
using UnityEngine;
using UnityEngine.UI;

namespace MyLife
{
    public class CarPanel : Panel
    {
        public ScrollRect CarPanelScrollRect;
        public GameObject MyCarPrefab;

        /// <summary>
        /// Set only in Start. Unity calls OnEnable before Start on first activation, so without
        /// this flag the first refresh would run before Start.
        /// </summary>
        private bool m_IsStart;

        private void Start()
        {
            m_IsStart = true;
            RefeshMyCar();
        }

        private void OnEnable()
        {
            // Re-runs the refresh each time the panel is re-enabled, so cars bought or sold while
            // it was hidden show up; on the very first enable it returns early.
            RefeshMyCar();
        }

        public void RefeshMyCar()
        {
            if (!m_IsStart)
            {
                return;
            }

            var carDatabase = Singleton<Database>.Instance.GetDatabase<CarDatabase>();
            // Rows from a longer earlier list stay hidden unless reactivated below; the "Function"
            // child is never hidden.
            foreach (Transform child in CarPanelScrollRect.content)
            {
                if (child.name == "Function")
                {
                    continue;
                }
                child.gameObject.SetActive(false);
            }
            // The row index follows the position in MyCars, not the count of shown cars: with IDs
            // [a, unknown, c] the lookups are "0" and "2" and nothing is filled for 1.
            for (var index = 0; index < Singleton<UserInfo>.Instance.Me.MyCars.Count; index++)
            {
                var myCar = Singleton<UserInfo>.Instance.Me.MyCars[index];
                var car = carDatabase.FindCar(myCar);
                if (car == null)
                {
                    continue;
                }
                var t = CarPanelScrollRect.content.Find($"{index}");
                if (t == null)
                {
                    t = Instantiate(MyCarPrefab, CarPanelScrollRect.content).transform;
                }
                t.Find("Name").GetComponent<Text>().text = car.Name;
                t.Find("Image").GetComponent<Image>().color = car.Color;
                // Listeners are cleared first so a row that was found rather than created does not
                // also open the dialog of the car it showed before.
                t.GetComponent<Button>().onClick.RemoveAllListeners();
                t.GetComponent<Button>().onClick.AddListener(() =>
                {
                    ShowMyCarDialog(car);
                });
                t.gameObject.SetActive(true);
            }
        }

        public void ShowMyCarDialog(Car car)
        {
            // Each call instantiates a new dialog from the CustomDialog template; the sell and
            // cancel options both destroy that instance, and AddLast queues it with a scale
            // animation.
            var customBg = Instantiate(MonoSingleton<GameCanvas>.Instance().CustomDialog,
                MonoSingleton<GameCanvas>.Instance().DialogContainer);
            var dialog = customBg.transform.Find("Dialog");
            dialog.Find("Header").GetComponent<Text>().text = L.GetString("车");
            dialog.Find("Title").GetComponent<Text>().text = car.Name;
            var content = dialog.Find("Content");
            var text1 = Instantiate(MonoSingleton<GameCanvas>.Instance().Text,content);
            text1.text = Utility.Text.Format(L.GetString("价值：{0}"), Utility.Text.FormatNumber("¥{0}", car.Price));
            var text2 = Instantiate(MonoSingleton<GameCanvas>.Instance().Text,content);
            text2.text = Utility.Text.Format(L.GetString("类型：{0}"), car.Model);
            var text3 = Instantiate(MonoSingleton<GameCanvas>.Instance().Text,content);
            text3.text = Utility.Text.Format(L.GetString("保养费：{0}"), Utility.Text.FormatNumber("¥{0}", car.MonthExpense));
            var optionContainer = dialog.Find("OptionContainer");
            var sellCarButton = Instantiate(MonoSingleton<GameCanvas>.Instance().Option, optionContainer);
            sellCarButton.transform.Find("Text").GetComponent<Text>().text = L.GetString("出售");
            sellCarButton.GetComponent<Button>().onClick.AddListener(() =>
            {
                Destroy(customBg);
                SellCar(car);
            });
            var cancelButton = Instantiate(MonoSingleton<GameCanvas>.Instance().Option, optionContainer);
            cancelButton.transform.Find("Text").GetComponent<Text>().text = L.GetString("我再想想");
            cancelButton.GetComponent<Button>().onClick.AddListener(() =>
            {
                Destroy(customBg);
            });
            MonoSingleton<Dialog>.Instance().AddLast(customBg, AnimType.Scale);
        }

        public void SellCar(Car car)
        {
            // The Contains check makes a repeated sell of the same car do nothing, for example
            // when two dialogs for it were opened.
            if (Singleton<UserInfo>.Instance.Me.MyCars.Contains(car.InstanceID))
            {
                Singleton<UserInfo>.Instance.Me.MyCars.Remove(car.InstanceID);
                // The amount credited is car.Price, the same value the dialog shows as the car's
                // worth.
                Asset.Sell(car.Name, car.Price);
                RefeshMyCar();
            }
        }
    }
}
