/*
 * Lists every car brand from the car database as a button in a scroll view, and a tap opens the
 * market panel for that brand. TryBuyCar decides whether this panel may open at all. It needs the
 * player to be over 17 and to hold a driving-licence entry in Major. Otherwise it queues a
 * tap-to-dismiss dialog that gives the reason.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace MyLife
{
    /// <summary>
    /// 汽车品牌面板
    /// </summary>
    public class CarBrandPanel : Panel
    {
        public ScrollRect CarBrandPanelScrollRect;
        public GameObject BrandPrefab;
        public CarMarketPanel CarMarketPanel;

        void Start()
        {
            var carDatabase = Singleton<Database>.Instance.GetDatabase<CarDatabase>();
            foreach (var brand in carDatabase.Brands)
            {
                // Each brand gets its own clone of BrandPrefab under the scroll content. The clone
                // is activated explicitly, so the template can stay inactive.
                var go = Instantiate(BrandPrefab, CarBrandPanelScrollRect.content);
                go.SetActive(true);
                go.transform.Find("Text").GetComponent<Text>().text = brand.Name;
                go.transform.Find("Icon").GetComponent<Image>().sprite = brand.Icon;
                // C# foreach gives each iteration a fresh variable, so each button's lambda opens
                // its own brand.
                go.GetComponent<Button>().onClick.AddListener(() =>
                {
                    ShowCars(brand);
                });
            }
        }

        public void ShowCars(Brand brand)
        {
            CarMarketPanel.Refesh(brand);
            CarMarketPanel.ShowPanel();
        }

        public void TryBuyCar()
        {
            // Both conditions are required. An 18-year-old whose Major has no licence entry fails
            // here.
            if (Singleton<UserInfo>.Instance.Me.Age > 17 && Singleton<UserInfo>.Instance.Me.Major.Contains("机动车驾驶证"))
            {
                ShowPanel();
            }
            else
            {
                var customBg = Instantiate(MonoSingleton<GameCanvas>.Instance().CustomDialogTapDestroy, MonoSingleton<GameCanvas>.Instance().DialogContainer);
                var dialog = customBg.transform.Find("Dialog");
                dialog.Find("Header").GetComponent<Text>().text = Localization.L.GetString("财产");
                dialog.Find("Title").GetComponent<Text>().text = Localization.L.GetString("汽车市场");
                var content = dialog.Find("Content");
                var text = Instantiate(MonoSingleton<GameCanvas>.Instance().Text, content);
                text.text = Localization.L.GetString("你还不能去汽车市场");
                var text2 = Instantiate(MonoSingleton<GameCanvas>.Instance().Text, content);
                // Age is checked first when both conditions fail. A 16-year-old without a licence
                // sees only the age reason.
                if (Singleton<UserInfo>.Instance.Me.Age < 18)
                {
                    text2.text = Localization.L.GetString("原因：年龄不足");
                }
                else
                {
                    text2.text = Localization.L.GetString("原因：未获得驾驶证");
                }

                MonoSingleton<Dialog>.Instance().AddLast(customBg, AnimType.Scale);
            }
        }
    }
}
