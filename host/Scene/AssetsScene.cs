using MyLife;
using UnityEngine;
using UnityEngine.UI;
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

            var cars = SceneKit.Panel<CarPanel>("CarPanel", root, true);
            var estates = SceneKit.Panel<RealEstatePanel>("RealEstatePanel", root, true);
            Close(assets);
            var brands = SceneKit.Panel<CarBrandPanel>("CarBrandPanel", root);
            var carMarket = SceneKit.Panel<CarMarketPanel>("CarMarketPanel", root);
            var developers = SceneKit.Panel<RealEstateDevelopersPanel>("RealEstateDevelopersPanel", root);
            var estateMarket = SceneKit.Panel<RealEstateMarketPanel>("RealEstateMarketPanel", root);

            SceneKit.Label("Title", cars.transform, "汽车");
            var content = Scroll(cars.transform, out var scroll);
            Entry("Function", content, "购买汽车", brands.TryBuyCar);
            var myCar = Row("MyCar", scroll.viewport, false, "Name");
            SceneKit.Image("Image", myCar.transform);
            SceneKit.Set(cars, "CarPanelScrollRect", scroll);
            SceneKit.Set(cars, "MyCarPrefab", myCar);

            SceneKit.Label("Title", estates.transform, "房产");
            content = Scroll(estates.transform, out scroll);
            Entry("Function", content, "购买房产", developers.ShowPanel);
            var myEstate = Row("MyRealEstate", scroll.viewport, false, "Name", "Type");
            SceneKit.Image("Image", myEstate.transform);
            SceneKit.Set(estates, "RealEstatePanelScrollRect", scroll);
            SceneKit.Set(estates, "MyRealEstatePrefab", myEstate);

            SceneKit.Label("Title", brands.transform, "汽车品牌");
            Scroll(brands.transform, out scroll);
            SceneKit.Set(brands, "CarBrandPanelScrollRect", scroll);
            SceneKit.Set(brands, "BrandPrefab", Row("Brand", scroll.viewport, true, "Text"));
            SceneKit.Set(brands, "CarMarketPanel", carMarket);
            Close(brands);

            SceneKit.Label("Title", carMarket.transform, "汽车市场");
            Scroll(carMarket.transform, out scroll);
            var car = Row("Car", scroll.viewport, false, "Name", "Money");
            SceneKit.Image("Image", car.transform);
            SceneKit.Set(carMarket, "CarMarketPanelScrollRect", scroll);
            SceneKit.Set(carMarket, "CarPrefab", car);
            SceneKit.Set(carMarket, "CarPanel", cars);
            Close(carMarket);

            SceneKit.Label("Title", developers.transform, "开发商");
            Scroll(developers.transform, out scroll);
            SceneKit.Set(developers, "RealEstateDevelopersPanelScrollRect", scroll);
            SceneKit.Set(developers, "DeveloperPrefab", Row("Developer", scroll.viewport, true, "Text"));
            SceneKit.Set(developers, "RealEstateMarketPanel", estateMarket);
            Close(developers);

            SceneKit.Label("Title", estateMarket.transform, "楼盘");
            Scroll(estateMarket.transform, out scroll);
            var estate = Row("RealEstate", scroll.viewport, false, "Name", "Type", "Money");
            SceneKit.Image("Image", estate.transform);
            SceneKit.Set(estateMarket, "RealEstateMarketPanelScrollRect", scroll);
            SceneKit.Set(estateMarket, "RealEstatePrefab", estate);
            SceneKit.Set(estateMarket, "RealEstatePanel", estates);
            Close(estateMarket);
        }

        public static void Link(Transform canvas)
        {
        }
    }
}
