/*
 * Lists the vacations from the vacation database and runs a chain of dialogs for a chosen one. The
 * first dialog picks a cabin and a destination. If the player has a lover, the next asks whether
 * to go together, and then a confirmation shows the cost. The plan dialog is hidden rather than
 * destroyed and is passed on as parentDialog. Confirming destroys it, while "think again" hands it
 * back to Dialog through AddAfter. The cost is (cabin cost + destination cost) × people, and
 * VacationResult charges it, applies the destination's results, adjusts relationships and logs the
 * trip.
 */
using DG.Tweening;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace MyLife
{
    /// <summary>
    /// 度假面板
    /// </summary>
    public class VacationPanel : Panel
    {
        ScrollRect m_ScrollRect;
        GameObject m_VacationPrefab;

        void Start()
        {
            // Both templates are found by name here before Init runs, because Init uses both
            // fields.
            m_ScrollRect = transform.Find("Scroll View").GetComponent<ScrollRect>();
            // The item template sits under the viewport, not the content, so it is not one of the
            // listed clones.
            m_VacationPrefab = m_ScrollRect.viewport.Find("Item").gameObject;
            Init();
        }

        void Init()
        {
            var vacationDatabase = Singleton<Database>.Instance.GetDatabase<VacationDatabase>();
            // A missing database leaves the list empty and raises no error.
            if (vacationDatabase != null)
            {
                foreach (var vacation in vacationDatabase.Vacations)
                {
                    var item = Instantiate(m_VacationPrefab, m_ScrollRect.content);
                    item.transform.Find("Icon").GetComponent<Image>().sprite = vacation.Icon;
                    item.transform.Find("Text").GetComponent<Text>().text = vacation.Name;
                    item.SetActive(true);

                    item.GetComponent<Button>().onClick.AddListener(() =>
                    {
                        ShowVacationDialog(vacation);
                    });
                }
            }
        }

        public void ShowVacationDialog(Vacation vacation)
        {
            var customBg = Instantiate(MonoSingleton<GameCanvas>.Instance().CustomDialog, MonoSingleton<GameCanvas>.Instance().DialogContainer);
            // The DialogObj wrapper lets later dialogs refer back to this one as their parent.
            var newDialog = new DialogObj(customBg, AnimType.Scale);
            var dialog = customBg.transform.Find("Dialog");
            dialog.Find("Header").GetComponent<Text>().text = Localization.L.GetString("度假");
            dialog.Find("Title").GetComponent<Text>().text = vacation.Name;
            var content = dialog.Find("Content");
            var text = Object.Instantiate(MonoSingleton<GameCanvas>.Instance().Text, content);
            text.text = Localization.L.GetString("制定旅游计划");

            var optionContainer = dialog.Find("OptionContainer");

            //选择舱位
            var cabinDropDown = Instantiate(MonoSingleton<GameCanvas>.Instance().Dropdown, optionContainer);
            // Option order follows the Cabins list. Selections are matched back by name when Next
            // is pressed.
            cabinDropDown.AddOptions(vacation.Cabins.Select(cabin => cabin.Name).ToList());
            //选择目的地
            var destinationDropDown = Instantiate(MonoSingleton<GameCanvas>.Instance().Dropdown, optionContainer);
            destinationDropDown.AddOptions(vacation.Destinations.Select(destination => destination.Name).ToList());

            var next = Instantiate(MonoSingleton<GameCanvas>.Instance().Option, optionContainer);
            next.transform.Find("Text").GetComponent<Text>().text = Localization.L.GetString("准备好了");
            next.onClick.AddListener(() =>
            {
                // Each selection is resolved by comparing the caption text with Name. List.Find
                // returns the first match, so two cabins that share a name both resolve to the
                // first one.
                ShowWhichPeopleDialog(newDialog, vacation, vacation.Cabins.Find(cabin => cabin.Name == cabinDropDown.captionText.text), vacation.Destinations.Find(destination => destination.Name == destinationDropDown.captionText.text));
                // Hidden rather than destroyed, so the later dialogs can bring it back or destroy
                // it through parentDialog.
                customBg.SetActive(false);
            });
            var cancel = Instantiate(MonoSingleton<GameCanvas>.Instance().Option, optionContainer);
            cancel.transform.Find("Text").GetComponent<Text>().text = Localization.L.GetString("我再想想");
            cancel.onClick.AddListener(() =>
            {
                Destroy(customBg);
            });

            MonoSingleton<Dialog>.Instance().AddLast(newDialog);
        }

        public void ShowWhichPeopleDialog(DialogObj parentDialog, Vacation vacation, Cabin cabin, Destination destination)
        {
            var condition = new Condition(Singleton<UserInfo>.Instance.Me);
            // The companion question appears only when Condition reports a lover. Otherwise the
            // flow goes straight to confirmation for one person.
            if (condition.HasLover(Bool.True))
            {
                var customBg = Instantiate(MonoSingleton<GameCanvas>.Instance().CustomDialog, MonoSingleton<GameCanvas>.Instance().DialogContainer);
                var newDialog = new DialogObj(customBg, AnimType.Scale);
                var dialog = customBg.transform.Find("Dialog");
                dialog.Find("Header").GetComponent<Text>().text = Localization.L.GetString("度假");
                dialog.Find("Title").GetComponent<Text>().text = destination.Name;
                var content = dialog.Find("Content");
                var text = Object.Instantiate(MonoSingleton<GameCanvas>.Instance().Text, content);
                text.text = Localization.L.GetString("你的爱人想和你一起去");

                var optionContainer = dialog.Find("OptionContainer");
                var withLover = Instantiate(MonoSingleton<GameCanvas>.Instance().Option, optionContainer);
                withLover.transform.Find("Text").GetComponent<Text>().text = Localization.L.GetString("和爱人一起去");
                withLover.onClick.AddListener(() =>
                {
                    Destroy(customBg);
                    // Choosing the lover doubles the cost in the confirmation dialog through
                    // peopleCount 2.
                    ShowConfirmDialog(parentDialog, vacation, cabin, destination, 2);
                });
                var alone = Instantiate(MonoSingleton<GameCanvas>.Instance().Option, optionContainer);
                alone.transform.Find("Text").GetComponent<Text>().text = Localization.L.GetString("自己去");
                alone.onClick.AddListener(() =>
                {
                    Destroy(customBg);
                    ShowConfirmDialog(parentDialog, vacation, cabin, destination, 1);
                });
                var thinkAgain = Instantiate(MonoSingleton<GameCanvas>.Instance().Option, optionContainer);
                thinkAgain.transform.Find("Text").GetComponent<Text>().text = Localization.L.GetString("我再想想");
                thinkAgain.onClick.AddListener(() =>
                {
                    Destroy(customBg);
                    // Backing out hands the hidden plan dialog to Dialog again, through AddAfter
                    // after this one.
                    MonoSingleton<Dialog>.Instance().AddAfter(newDialog, parentDialog);
                });
                // AddAfter is called with the parent and the new dialog in both orders.
                // ShowConfirmDialog makes the same pair of calls.
                MonoSingleton<Dialog>.Instance().AddAfter(parentDialog, newDialog);
                MonoSingleton<Dialog>.Instance().AddAfter(newDialog, parentDialog);
            }
            else
            {
                ShowConfirmDialog(parentDialog, vacation, cabin, destination, 1);
            }
        }

        public void ShowConfirmDialog(DialogObj parentDialog, Vacation vacation, Cabin cabin, Destination destination, int peopleCount)
        {
            var customBg = Instantiate(MonoSingleton<GameCanvas>.Instance().CustomDialog, MonoSingleton<GameCanvas>.Instance().DialogContainer);
            var newDialog = new DialogObj(customBg, AnimType.Scale);
            // The GameObject takes the destination's name.
            customBg.name = destination.Name;
            var dialog = customBg.transform.Find("Dialog");
            dialog.Find("Header").GetComponent<Text>().text = Localization.L.GetString("度假");
            dialog.Find("Title").GetComponent<Text>().text = destination.Name;
            var content = dialog.Find("Content");
            var text = Object.Instantiate(MonoSingleton<GameCanvas>.Instance().Text, content);
            // Example: cabin 3000 and destination 5000 for 2 people shows ¥16000. The same
            // expression is evaluated on confirm, so the shown and charged amounts match.
            text.text = Utility.Text.Format(Localization.L.GetString("你选择了{0}，预计花费¥{1}"), cabin.Name, Utility.Text.FormatNumber((cabin.Cost + destination.Cost) * peopleCount));

            var optionContainer = dialog.Find("OptionContainer");
            var next = Instantiate(MonoSingleton<GameCanvas>.Instance().Option, optionContainer);
            next.transform.Find("Text").GetComponent<Text>().text = Localization.L.GetString("出发!");
            next.onClick.AddListener(() =>
            {
                // VacationResult runs first, and both dialogs are destroyed afterwards whether or
                // not the player could pay.
                VacationResult(peopleCount, destination, (cabin.Cost + destination.Cost) * peopleCount);
                Destroy(customBg);
                // Removes the plan dialog that was hidden when the player pressed Next.
                Destroy(parentDialog.Dialog);
            });
            var cancel = Instantiate(MonoSingleton<GameCanvas>.Instance().Option, optionContainer);
            cancel.transform.Find("Text").GetComponent<Text>().text = Localization.L.GetString("我再想想");
            cancel.onClick.AddListener(() =>
            {
                Destroy(customBg);
                // Cancelling here also hands the plan dialog back to Dialog, as in the companion
                // dialog.
                MonoSingleton<Dialog>.Instance().AddAfter(newDialog, parentDialog);
            });
            MonoSingleton<Dialog>.Instance().AddAfter(parentDialog, newDialog);
            MonoSingleton<Dialog>.Instance().AddAfter(newDialog, parentDialog);
        }

        public void VacationResult(int peopleCount, Destination destination, int cost)
        {
            // An exact match is enough. When money is short, the method returns after the no-money
            // dialog, so no results, relationship changes or history are applied.
            if (Singleton<UserInfo>.Instance.Money >= cost)
            {
                Singleton<UserInfo>.Instance.UpdateMoney(-cost);
            }
            else
            {
                MonoSingleton<Dialog>.Instance().ShowNoMoneyDialog();
                return;
            }
            foreach (var result in destination.Results)
            {
                // Each result names a method on Influence with its parameters and is invoked with
                // a null target.
                var function = new Function(typeof(Influence), result.Method, result.Para);
                function.Invoke(null);
            }
            string companions = string.Empty;
            // companions stays empty for a solo trip, so the messages carry no companion phrase. A
            // lover that FindPerson cannot resolve also leaves it empty when peopleCount is 2.
            if (peopleCount == 2)
            {
                var loverInfo = Singleton<PersonCollection>.Instance.FindPerson(Singleton<UserInfo>.Instance.Me.Lover);
                if (loverInfo != null)
                {
                    // Travelling together raises the lover's relationship by 10.
                    loverInfo.Relationship += 10;
                    companions = Localization.L.GetString("和你的爱人一起");
                }
            }
            else if (peopleCount > 2)
            {
                // With more than two people, each child found also gains 10. The family phrase is
                // set even when no lover or children are found.
                var loverInfo = Singleton<PersonCollection>.Instance.FindPerson(Singleton<UserInfo>.Instance.Me.Lover);
                if (loverInfo != null)
                {
                    loverInfo.Relationship += 10;
                }
                if (Singleton<UserInfo>.Instance.Me.Children != null)
                {
                    foreach (var childrenID in Singleton<UserInfo>.Instance.Me.Children)
                    {
                        var childrenInfo = Singleton<PersonCollection>.Instance.FindPerson(childrenID);
                        if (childrenInfo != null)
                        {
                            childrenInfo.Relationship += 10;
                        }
                    }
                }
                companions = Localization.L.GetString("带着爱人和孩子一起");
            }
            // The second-person result dialog and the first-person history entry use the same
            // companions and destination.
            MonoSingleton<Dialog>.Instance().ShowResultDialog(Localization.L.GetString("度假"), Utility.Text.Format(Localization.L.GetString("你{0}去了{1}"), companions, destination.Name), Display.AddLast);
            MonoSingleton<HistoryRecord>.Instance().Append(Localization.L.GetString("我{0}去了{1}"), companions, destination.Name);

            //第一次度假和大家去
            if (Singleton<UserInfo>.Instance.YearData.IsFirstDoSomething(nameof(Vacation)) && MersenneTwister.MT19937.Real2() < 0.8)
            {
                // This runs only when YearData reports this as the first vacation, and then with
                // an 80% chance, since Real2 returns a uniform value in [0,1).
                MonoSingleton<EventTimeline>.Instance().RandomForEvent(nameof(Vacation));
            }
        }
    }
}
