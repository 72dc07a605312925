/*
 * Builds one button per real estate developer from the database when the panel starts, with the
 * developer's name and icon. Clicking a button fills the linked market panel with that developer's
 * listings and then shows it.
 */
using UnityEngine;
using UnityEngine.UI;

namespace MyLife
{
    public class RealEstateDevelopersPanel : Panel
    {
        public ScrollRect RealEstateDevelopersPanelScrollRect;
        public GameObject DeveloperPrefab;

        public RealEstateMarketPanel RealEstateMarketPanel;

        /// <summary>
        /// Rows are built once in Start and appended, not reused; developers added to the database
        /// later are not listed.
        /// </summary>
        private void Start()
        {
            var realEstateDatabase = Singleton<Database>.Instance.GetDatabase<RealEstateDatabase>();
            foreach (var developers in realEstateDatabase.RealEstateDeveloperses)
            {
                var go = Instantiate(DeveloperPrefab, RealEstateDevelopersPanelScrollRect.content);
                go.SetActive(true);
                go.transform.Find("Text").GetComponent<Text>().text = developers.Name;
                go.transform.Find("Icon").GetComponent<Image>().sprite = developers.Icon;
                // Since C# 5 each foreach iteration has its own variable, so every lambda opens
                // its own developer.
                go.GetComponent<Button>().onClick.AddListener(() =>
                {
                    ShowRealEstate(developers);
                });
            }
        }

        public void ShowRealEstate(RealEstateDevelopers developers)
        {
            // Refreshing before showing makes the panel appear with the new listings rather than
            // the previous developer's.
            RealEstateMarketPanel.Refesh(developers);
            RealEstateMarketPanel.ShowPanel();
        }
    }
}
