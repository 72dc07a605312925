/*
 * Panel exposing the job and education panels it groups as fields.
 */
using DG.Tweening;
using UnityEngine;

namespace MyLife
{
    public class Occupation : Panel
    {
        public JobPanel JobPanel;
        public EducationPanel EducationPanel;
    }
}
