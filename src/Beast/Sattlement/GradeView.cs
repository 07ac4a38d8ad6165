/*
 * Holds the image, text and progress bar for one grade badge.
 */
using UnityEngine;
using UnityEngine.UI;
using Beast.MVC;

namespace Beast.Sattlement
{
    public class GradeView : MonoBehaviour
    {
        public Image gradeImage;
        public Text gradeText;
        public ProgressBar gradeProgress;
    }
}
