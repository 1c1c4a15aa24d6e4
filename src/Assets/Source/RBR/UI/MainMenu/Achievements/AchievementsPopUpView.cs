/*
 * Holds the popup's scene references: the template item the controller clones for each
 * achievement, the content parent the clones go under, and the close button it wires up.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

using SyroLio.Core;
using SyroLio.UI;

using Assets.Source.RBR.UI.MainMenu.Achievements.Components;
using Assets.Source.RBR.UI.MainMenu.Achievements.Domain;

namespace Assets.Source.RBR.UI.MainMenu.Achievements
{
    public sealed class AchievementsPopUpView : MGMonoBehaviour
    {
        public AchivementsItemBehaviour ClonnableItem;
        public RectTransform ContentHolder;
        public Button CloseButton;

        public List<AchievementsItemData> AchievementsDataList;
    }
}
