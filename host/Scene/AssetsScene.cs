/*
 * Builds the Assets menu, which holds the owned-car and owned-home lists, and the two market
 * chains those lists lead to. Buying a car goes brands → car market → car list. Buying a home goes
 * developers → estate market → estate list. Each panel is handed the next panel in its chain by
 * field name. The helper List builds each panel's title, scroll view and inactive row template. It
 * hands the scroll view and template to the panel under names derived from the panel and row
 * names.
 */
using MyLife;
using UnityEngine;
using static Host.SceneParts;

namespace Host
{
    // The Assets menu: the player's cars and homes, and the markets behind them.
    public static class AssetsScene
    {
        public static void Build(Transform canvas)
        {
            var assets = SceneKit.Panel<Panel>("Assets", canvas);
            var root = assets.transform;

            // These two are created before Close(assets), so the Close button comes after them and
            // before the four market panels in sibling order.
            var cars = SceneKit.Panel<CarPanel>("CarPanel", root, true);
            var estates = SceneKit.Panel<RealEstatePanel>("RealEstatePanel", root, true);
            Close(assets);
            var brands = SceneKit.Panel<CarBrandPanel>("CarBrandPanel", root);
            var carMarket = SceneKit.Panel<CarMarketPanel>("CarMarketPanel", root);
            var developers = SceneKit.Panel<RealEstateDevelopersPanel>("RealEstateDevelopersPanel", root);
            var estateMarket = SceneKit.Panel<RealEstateMarketPanel>("RealEstateMarketPanel", root);

            // List returns the scroll content, so the "Function" buy entry becomes a child of the
            // owned list's content, beside the rows.
            Entry("Function", List(cars, "汽车", "MyCar", false, "Name"), "购买汽车", brands.TryBuyCar);
            Entry("Function", List(estates, "房产", "MyRealEstate", false, "Name", "Type"), "购买房产", developers.ShowPanel);

            List(brands, "汽车品牌", "Brand", true, "Text");
            // Each market receives the next panel in its chain: the brand list gets the car
            // market, and the car market gets the owned-car list.
            SceneKit.Set(brands, "CarMarketPanel", carMarket);
            Close(brands);

            List(carMarket, "汽车市场", "Car", false, "Name", "Money");
            SceneKit.Set(carMarket, "CarPanel", cars);
            Close(carMarket);

            List(developers, "开发商", "Developer", true, "Text");
            SceneKit.Set(developers, "RealEstateMarketPanel", estateMarket);
            Close(developers);

            List(estateMarket, "楼盘", "RealEstate", false, "Name", "Type", "Money");
            SceneKit.Set(estateMarket, "RealEstatePanel", estates);
            Close(estateMarket);
        }

        // An asset list: its ScrollRect and row template go to the panel's "<panel>ScrollRect" and "<row>Prefab"
        // fields; a row without an icon ends with an "Image". Returns the scroll content.
        private static Transform List(Panel panel, string title, string row, bool icon, params string[] texts)
        {
            var template = ScrollList(panel, title, out var scroll, row, icon, texts);
            if (!icon)
            {
                SceneKit.Image("Image", template.transform);
            }
            // For example, the panel built as "CarPanel" with row "MyCar" receives
            // "CarPanelScrollRect" and "MyCarPrefab".
            SceneKit.Set(panel, panel.name + "ScrollRect", scroll);
            SceneKit.Set(panel, row + "Prefab", template);
            return scroll.content;
        }
    }
}
