// The game's own event timeline: fires the event trees of Resources/Event/Other.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace MyLife
{
    public class EventTimeline : MonoSingleton<EventTimeline>
    {
        private Person m_Me;

        public void SetMe(Person me)
        {
            m_Me = me;
        }

        public bool RandomForEvent(string name, object userData = null)
        {
            Tree tree = Database.Instance.GetRandomEvent(name);
            return tree != null && Fire(tree.Root, true, userData);
        }

        public void MustRandomForEvent(string name, object userData = null)
        {
            // Each draw picks a random tree, so repeated draws reach one whose conditions pass.
            for (int i = 0; i < 20; i++)
            {
                Tree tree = Database.Instance.GetRandomEvent(name);
                if (tree == null || Fire(tree.Root, false, userData))
                {
                    return;
                }
            }
        }

        private bool Check(Node node, object userData)
        {
            return node != null && node.Data != null &&
                   new Condition(m_Me ?? UserInfo.Instance.Me).CheckConditions(node.Data.ConditionMethods, userData);
        }

        /// <summary>
        /// Probability is a percentage, rolled only when roll is set.
        /// </summary>
        private bool Fire(Node node, bool roll, object userData)
        {
            if (!Check(node, userData) || roll && MersenneTwister.MT19937.Real2() * 100 >= node.Data.Probability)
            {
                return false;
            }

            Event e = node.Data;
            AudioManager.Instance().PlayUISound(e.Audio);
            if (e.EventShowWay == ShowWay.Dialog)
            {
                ShowDialog(node, roll, userData);
            }

            if (!string.IsNullOrEmpty(e.HistoryDescription))
            {
                HistoryRecord.Instance().Append(e.HistoryDescription);
            }

            foreach (Function result in e.Results)
            {
                result.Invoke(null);
            }

            return true;
        }

        private void ShowDialog(Node node, bool roll, object userData)
        {
            List<Node> options = node.Children == null ? new List<Node>() : node.Children.FindAll(child => Check(child, userData));
            if (options.Count == 0)
            {
                Dialog.Instance().ShowResultDialog(node.Data.Title, node.Data.Content, Display.AddLast);
                return;
            }

            // Answered only by one of its options, as the game's other choice dialogs are.
            GameObject customBg = Instantiate(GameCanvas.Instance().CustomDialogNoDestroy, GameCanvas.Instance().DialogContainer);
            customBg.transform.Find("Header").GetComponent<Text>().text = Localization.L.GetString("通知");
            customBg.transform.Find("Title").GetComponent<Text>().text = node.Data.Title;
            customBg.transform.Find("Content/Text").GetComponent<Text>().text = node.Data.Content;
            Transform optionContainer = customBg.transform.Find("OptionContainer");
            for (int i = 0; i < options.Count; i++)
            {
                Node child = options[i];
                Button option = i == 0 ? optionContainer.Find("Option").GetComponent<Button>() : Instantiate(GameCanvas.Instance().Option, optionContainer);
                option.transform.Find("Text").GetComponent<Text>().text = child.Data.Title;
                option.onClick.AddListener(() =>
                {
                    Destroy(customBg);
                    Fire(child, roll, userData);
                });
            }

            Dialog.Instance().AddLast(customBg, AnimType.Scale);
        }
    }
}
