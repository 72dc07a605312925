/*
 * Defines the editor-side shape of car data. A Brand groups Cars, each Car shows a preview sprite
 * chosen by its CarModel, and CarPara offers Inspector dropdowns filled from the CarDatabase
 * asset. Odin attributes lay out the fields and hook the add and value-changed callbacks, so
 * OnCarModelChange runs when a car is added through a Brand list or its model changes.
 */
using System.Linq;
using Sirenix.OdinInspector;
using UnityEngine;

namespace MyLife
{
    public class Brand
    {
        [HideLabel][PreviewField(80, ObjectFieldAlignment.Left)][HorizontalGroup("Split", 80)]
        public Sprite Icon;

        [VerticalGroup("Split/Meta")]
        public string Name;

        [VerticalGroup("Split/Meta")][Multiline]
        public string Introduction;

        [ListDrawerSettings(CustomAddFunction = "CustomAddFunction",Expanded = true, ShowIndexLabels = true,ListElementLabelName = "Name")]
        public System.Collections.Generic.List<Car> Cars = new System.Collections.Generic.List<Car>();

        /// <summary>
        /// Loads the preview sprite of the added car, so a new list entry shows an image straight
        /// away.
        /// </summary>
        private void CustomAddFunction()
        {
            Car car = new Car();
            car.OnCarModelChange();
            Cars.Add(car);
        }
    }

    public class Car
    {
        [HideLabel][ReadOnly][PreviewField(90,ObjectFieldAlignment.Left)][HorizontalGroup("Split", Width = 90)]
        public Sprite ModelSprite;

        [VerticalGroup("Split/Meta")][ReadOnly]
        public int InstanceID;

        [VerticalGroup("Split/Meta")]
        public string Name;

        [VerticalGroup("Split/Meta")]
        public int Price;

        [VerticalGroup("Split/Meta")]
        public Color Color;

        [VerticalGroup("Split/Meta"),OnValueChanged("OnCarModelChange")]
        public CarModel Model;

        [VerticalGroup("Split/Meta")]
        public int MonthExpense;//月固定支出，燃油费、保险、折旧

        public void OnCarModelChange()
        {
            // Uses the enum value as an index into the sprites loaded from the CarModel resources
            // folder, so a model value at or beyond the loaded count throws.
            ModelSprite = Resources.LoadAll<Sprite>("CarModel")[(int) Model];
        }
    }

    public class CarPara
    {
        [ValueDropdown("GetBrandList")]
        public string Brand;

        [ValueDropdown("GetCarList")]
        public string Car;

        public System.Collections.IEnumerable GetBrandList()
        {
            // The database asset is loaded on every call, and null is returned when it or its
            // brand list is missing.
            CarDatabase database = Resources.Load<CarDatabase>("Database/CarDatabase");
            if (database != null && database.Brands != null)
            {
                return database.Brands.Select(brand=>new ValueDropdownItem(brand.Name, brand.Name));
            }
            return null;
        }

        public System.Collections.IEnumerable GetCarList()
        {
            CarDatabase database = Resources.Load<CarDatabase>("Database/CarDatabase");
            if (database != null && database.Brands != null)
            {
                // Cars are offered only from the first brand whose Name equals the selected Brand;
                // both fields store names, not IDs.
                Brand brand = database.Brands.Find(u => u.Name == Brand);
                if (brand != null)
                {
                    return brand.Cars.Select(car => new ValueDropdownItem(car.Name, car.Name));
                }
            }
            return null;
        }
    }
}
