/*
 * Holds every brand and its cars as one asset, gives each car a packed numeric ID, and finds cars
 * by that ID.
 */
using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine;

namespace MyLife
{
    public class CarDatabase : SerializedScriptableObject
    {
        [ListDrawerSettings(CustomAddFunction = "CustomAddFunction", Expanded = true, ShowIndexLabels = true, ListElementLabelName = "Name")]
        public List<Brand> Brands;

        void OnEnable()
        {
            if (Brands==null)
            {
                Brands = new List<Brand>();
            }
        }

        private void CustomAddFunction()
        {
            Brands.Add(new Brand());
        }

        [Button(ButtonSizes.Large)]
        public void ResetInstanceID()
        {
            for (int brandIndex = 0; brandIndex < Brands.Count; brandIndex++)
            {
                Brand brand = Brands[brandIndex];
                for (int carIndex = 0; carIndex < brand.Cars.Count; carIndex++)
                {
                    Car car = brand.Cars[carIndex];
                    // Packs the brand index above the low seven bits: brand 2, car 5 gives 2 << 7
                    // | 5 = 261. IDs stay distinct as long as each brand holds at most 128 cars.
                    car.InstanceID = brandIndex << 7 | carIndex;
                }
            }
        }

        /// <summary>
        /// Linear search that returns the first car with the given ID; a null ID or no match yields
        /// null.
        /// </summary>
        public Car FindCar(int? instanceID)
        {
            if (instanceID.HasValue == false)
            {
                return null;
            }

            foreach (var brand in Brands)
            {
                foreach (var car in brand.Cars)
                {
                    if (car.InstanceID == instanceID && instanceID.HasValue)
                    {
                        return car;
                    }
                }
            }
            return null;
        }
    }
}
