/*
 * Builds the display data and the overlay adorners for a human body diagram. A static constructor
 * fills two shared dictionaries once, before the class is first used. One maps every HumanBodyPart
 * enum name to readable text, and the other maps each of four diagram names to a resource image.
 * CreateMainBodyParts picks a builder by HumanBodyType, and that builder appends adorners to a
 * fresh list by calling CreateMainBodyPart with hard-coded positions and sizes. The infant builder
 * lists its parts inline and registers a part once per view, so a part seen from the front and the
 * back gets two entries.
 */
using telviRo.Application.ViewModels;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;

namespace telviRo.Presentation.UserControls
{
    public static partial class HumanBodyPartHelper
    {
        /// <summary>
        /// Keyed by the exact enum member name, with the default case-sensitive comparer; the value
        /// is that name with spaces inserted.
        /// </summary>
        private static Dictionary<string, string> bodyPartNames;
        /// <summary>
        /// Keyed by diagram name ("Male", "Female", "Boy", "Infant"); each value is a resource path
        /// inside the telviRo assembly.
        /// </summary>
        private static Dictionary<string, string> bodyImagePath;

        /// <summary>
        /// Names every body part for display, from its enum name ("LeftUpperArm" reads "Left Upper
        /// Arm", "Boy_R_13" reads "Boy R 13"), and points each body diagram at its picture.
        /// </summary>
        static HumanBodyPartHelper()
        {
            bodyPartNames = new Dictionary<string, string>();
            // Enum.GetNames yields each name once, so the indexer adds exactly one entry per
            // member. A member later added to HumanBodyPart gets a display name without any change
            // here.
            foreach (string name in Enum.GetNames(typeof(HumanBodyPart)))
            {
                // Underscores become spaces first. The pattern then adds a space wherever a
                // lowercase letter meets an uppercase letter or a digit, or a digit meets an
                // uppercase letter. So "Area2B" becomes "Area 2 B" (a|2, then 2|B). Runs of
                // capitals stay joined, so "ABCPart" is unchanged. An underscore already turned
                // into a space is not matched again, so no double space appears.
                bodyPartNames[name] = Regex.Replace(name.Replace('_', ' '), @"(?<=[a-z])(?=[A-Z0-9])|(?<=[0-9])(?=[A-Z])", " ");
            }

            bodyImagePath = new Dictionary<string, string>();
            foreach (string type in new[] { "Male", "Female", "Boy", "Infant" })
            {
                // This uses the WPF pack form "/assembly;component/folder/file". For example,
                // "Infant" maps to "/telviRo;component/Images/HumanBody/Infant.png".
                bodyImagePath[type] = "/telviRo;component/Images/HumanBody/" + type + ".png";
            }
        }

        /// <summary>
        /// Returns the shared dictionary itself, not a copy, so any change a caller makes is seen
        /// by every other caller.
        /// </summary>
        public static Dictionary<string, string> BodyPartNames 
        {
            get
            {
                return bodyPartNames;
            }
        }

        /// <summary>
        /// Like BodyPartNames, this hands out the single shared instance, so callers should treat
        /// it as read-only.
        /// </summary>
        public static Dictionary<string, string> BodyImagePath
        {
            get
            {
                return bodyImagePath;
            }
        }


        /// <summary>
        /// Each call returns a new list, so callers never share adorners across calls. A bodyType
        /// with no matching case falls to the default branch and yields an empty list rather than
        /// null.
        /// </summary>
        public static List<Adorner> CreateMainBodyParts(Image humanBody, HumanBodyType bodyType,HumanBodyView bodyView)
        {
            List<Adorner> mainBodyPartAdorners = new List<Adorner>();

            // The chosen builder appends to the list passed in, so the returned order follows the
            // order of its Add calls.
            switch (bodyType)
            {
                case HumanBodyType.Male:
                    CreateMainBodyPartForMale(humanBody, mainBodyPartAdorners);
                    break;
                case HumanBodyType.Female:
                    CreateMainBodyPartForFemale(humanBody, mainBodyPartAdorners);
                    break;
                case HumanBodyType.Boy:
                    CreateMainBodyPartForBoy(humanBody, mainBodyPartAdorners);
                    break;
                case HumanBodyType.Infant:
                    CreateMainBodyPartForInfant(humanBody, mainBodyPartAdorners);
                    break;
                default:
                    break;
            }

            return mainBodyPartAdorners;
        }

        /// <summary>
        /// Appends one adorner per part and view for the infant diagram. Each call passes a
        /// single-view list, so a part shown in two views is created twice, each with its own point
        /// and size. The final bool is true only for Genitals, Neck, ShoulderBlade and UpperBack.
        /// </summary>
        private static void CreateMainBodyPartForInfant(Image humanBody, List<Adorner> mainBodyPartAdorners)
        {
            // Front Chest is 84 by 41.61, while the Back entry at the same point is 84 by 97. In Y
            // terms, the back region runs to 225.5 and the front one stops at 170.11.
            Adorner a = CreateMainBodyPart(humanBody, HumanBodyPart.Chest, new List<HumanBodyView>() { HumanBodyView.Front }, new Point(164.200, 128.5), new Size(84, 41.61), false);
            mainBodyPartAdorners.Add(a);
            a = CreateMainBodyPart(humanBody, HumanBodyPart.Chest, new List<HumanBodyView>() { HumanBodyView.Back }, new Point(164.200, 128.5), new Size(84, 97), false);
            mainBodyPartAdorners.Add(a);
            // The front torso entries share X 164.2 and width 84, and their Y values chain. Chest
            // gives 128.5 + 41.61 = 170.11, which is Neck's Y. Neck gives 170.11 + 15 = 185.11,
            // which is Abdomen's Y.
            a = CreateMainBodyPart(humanBody, HumanBodyPart.Abdomen, new List<HumanBodyView>() { HumanBodyView.Front }, new Point(164.200, 185.11), new Size(84, 40.39), false);
            mainBodyPartAdorners.Add(a);
            // The chain continues downward. Perineum gives 235.5 + 45 = 280.5, which is Genitals'
            // Y, and Genitals gives 280.5 + 68 = 348.5, half a unit past Groin's Y of 348.
            a = CreateMainBodyPart(humanBody, HumanBodyPart.Perineum, new List<HumanBodyView>() { HumanBodyView.Front }, new Point(166.200, 235.500), new Size(87, 45), false);
            mainBodyPartAdorners.Add(a);
            a = CreateMainBodyPart(humanBody, HumanBodyPart.Genitals, new List<HumanBodyView>() { HumanBodyView.Front }, new Point(164.200, 280.5), new Size(90, 68), true);
            mainBodyPartAdorners.Add(a);
            a = CreateMainBodyPart(humanBody, HumanBodyPart.Groin, new List<HumanBodyView>() { HumanBodyView.Front }, new Point(164.200, 348), new Size(87, 37), false);
            mainBodyPartAdorners.Add(a);
            // Shoulder also has two entries, front at (180.2, 226.5) and back at (180.5, 215.5),
            // both 60 by 8.
            a = CreateMainBodyPart(humanBody, HumanBodyPart.Shoulder, new List<HumanBodyView>() { HumanBodyView.Front }, new Point(180.200, 226.500), new Size(60, 8), false);
            mainBodyPartAdorners.Add(a);
            a = CreateMainBodyPart(humanBody, HumanBodyPart.Shoulder, new List<HumanBodyView>() { HumanBodyView.Back }, new Point(180.500, 215.500), new Size(60, 8), false);
            mainBodyPartAdorners.Add(a);
            a = CreateMainBodyPart(humanBody, HumanBodyPart.RightLowerLeg, new List<HumanBodyView>() { HumanBodyView.Front }, new Point(230.200, 485.11), new Size(21, 8), false);
            mainBodyPartAdorners.Add(a);
            a = CreateMainBodyPart(humanBody, HumanBodyPart.LeftLowerLeg, new List<HumanBodyView>() { HumanBodyView.Front }, new Point(165.200, 485.11), new Size(21, 8), false);
            mainBodyPartAdorners.Add(a);
            // The biceps use Y 235.5 and are 38 by 56. LeftArm and RightArm further down use the
            // same X values with Y 235.11 and are 38 by 37, so the two sets of regions overlap.
            a = CreateMainBodyPart(humanBody, HumanBodyPart.RightBicep, new List<HumanBodyView>() { HumanBodyView.Front }, new Point(256.200, 235.500), new Size(38, 56), false);
            mainBodyPartAdorners.Add(a);
            a = CreateMainBodyPart(humanBody, HumanBodyPart.LeftBicep, new List<HumanBodyView>() { HumanBodyView.Front }, new Point(125.200, 235.500), new Size(38, 56), false);
            mainBodyPartAdorners.Add(a);
            // Upper arms give 262.11 + 43 = 305.11, which is the Y of the hands.
            a = CreateMainBodyPart(humanBody, HumanBodyPart.RightHand, new List<HumanBodyView>() { HumanBodyView.Front }, new Point(318.200, 305.11), new Size(22, 22), false);
            mainBodyPartAdorners.Add(a);
            a = CreateMainBodyPart(humanBody, HumanBodyPart.LeftHand, new List<HumanBodyView>() { HumanBodyView.Front }, new Point(75.200, 305.11), new Size(22, 22), false);
            mainBodyPartAdorners.Add(a);
            // The leg parts chain down each side. Knee gives 420.11 + 25 = 445.11 (Thigh Y), Thigh
            // gives 445.11 + 40 = 485.11 (LowerLeg Y), and LowerLeg gives 485.11 + 8 = 493.11
            // (Foot Y).
            a = CreateMainBodyPart(humanBody, HumanBodyPart.RightKnee, new List<HumanBodyView>() { HumanBodyView.Front }, new Point(225.200, 420.11), new Size(33, 25), false);
            mainBodyPartAdorners.Add(a);
            a = CreateMainBodyPart(humanBody, HumanBodyPart.LeftKnee, new List<HumanBodyView>() { HumanBodyView.Front }, new Point(155.200, 420.11), new Size(33, 25), false);
            mainBodyPartAdorners.Add(a);
            a = CreateMainBodyPart(humanBody, HumanBodyPart.RightThigh, new List<HumanBodyView>() { HumanBodyView.Front }, new Point(225.200, 445.11), new Size(33, 40), false);
            mainBodyPartAdorners.Add(a);
            a = CreateMainBodyPart(humanBody, HumanBodyPart.LeftThigh, new List<HumanBodyView>() { HumanBodyView.Front }, new Point(155.200, 445.11), new Size(33, 40), false);
            mainBodyPartAdorners.Add(a);
            a = CreateMainBodyPart(humanBody, HumanBodyPart.RightForearm, new List<HumanBodyView>() { HumanBodyView.Front }, new Point(219.200, 385), new Size(38, 47), false);
            mainBodyPartAdorners.Add(a);
            a = CreateMainBodyPart(humanBody, HumanBodyPart.LeftForearm, new List<HumanBodyView>() { HumanBodyView.Front }, new Point(154.200, 385), new Size(38, 47), false);
            mainBodyPartAdorners.Add(a);
            a = CreateMainBodyPart(humanBody, HumanBodyPart.RightWrist, new List<HumanBodyView>() { HumanBodyView.Front }, new Point(315.200, 300.11), new Size(19, 8), false);
            mainBodyPartAdorners.Add(a);
            a = CreateMainBodyPart(humanBody, HumanBodyPart.LeftWrist, new List<HumanBodyView>() { HumanBodyView.Front }, new Point(82.200, 300.11), new Size(19, 8), false);
            mainBodyPartAdorners.Add(a);
            a = CreateMainBodyPart(humanBody, HumanBodyPart.RightUpperArm, new List<HumanBodyView>() { HumanBodyView.Front }, new Point(295.200, 262.11), new Size(36, 43), false);
            mainBodyPartAdorners.Add(a);
            a = CreateMainBodyPart(humanBody, HumanBodyPart.LeftUpperArm, new List<HumanBodyView>() { HumanBodyView.Front }, new Point(78.200, 262.11), new Size(36, 43), false);
            mainBodyPartAdorners.Add(a);
            a = CreateMainBodyPart(humanBody, HumanBodyPart.RightFoot, new List<HumanBodyView>() { HumanBodyView.Front }, new Point(225.200, 493.11), new Size(27, 25), false);
            mainBodyPartAdorners.Add(a);
            a = CreateMainBodyPart(humanBody, HumanBodyPart.LeftFoot, new List<HumanBodyView>() { HumanBodyView.Front }, new Point(165.200, 493.11), new Size(27, 25), false);
            mainBodyPartAdorners.Add(a);
            a = CreateMainBodyPart(humanBody, HumanBodyPart.Neck, new List<HumanBodyView>() { HumanBodyView.Front }, new Point(164.200, 170.11), new Size(84, 15), true);
            mainBodyPartAdorners.Add(a);
            // The finger and hand-bone parts are small 8 by 8 squares spread around each hand
            // region.
            a = CreateMainBodyPart(humanBody, HumanBodyPart.RightDistalPhalanx, new List<HumanBodyView>() { HumanBodyView.Front }, new Point(58.200, 319.11), new Size(8, 8), false);
            mainBodyPartAdorners.Add(a);
            a = CreateMainBodyPart(humanBody, HumanBodyPart.RightMiddlePhalanx, new List<HumanBodyView>() { HumanBodyView.Front }, new Point(64.200, 328.11), new Size(8, 8), false);
            mainBodyPartAdorners.Add(a);
            a = CreateMainBodyPart(humanBody, HumanBodyPart.RightProximalPhalanx, new List<HumanBodyView>() { HumanBodyView.Front }, new Point(76.200, 332.11), new Size(8, 8), false);
            mainBodyPartAdorners.Add(a);
            a = CreateMainBodyPart(humanBody, HumanBodyPart.RightHamate, new List<HumanBodyView>() { HumanBodyView.Front }, new Point(86.200, 332.11), new Size(8, 8), false);
            mainBodyPartAdorners.Add(a);
            a = CreateMainBodyPart(humanBody, HumanBodyPart.RightMetacarpal, new List<HumanBodyView>() { HumanBodyView.Front }, new Point(55.200, 307.11), new Size(8, 8), false);
            mainBodyPartAdorners.Add(a);
            a = CreateMainBodyPart(humanBody, HumanBodyPart.LeftDistalPhalanx, new List<HumanBodyView>() { HumanBodyView.Front }, new Point(348.200, 325.11), new Size(8, 8), false);
            mainBodyPartAdorners.Add(a);
            a = CreateMainBodyPart(humanBody, HumanBodyPart.LeftMiddlePhalanx, new List<HumanBodyView>() { HumanBodyView.Front }, new Point(342.200, 335.11), new Size(8, 8), false);
            mainBodyPartAdorners.Add(a);
            a = CreateMainBodyPart(humanBody, HumanBodyPart.LeftProximalPhalanx, new List<HumanBodyView>() { HumanBodyView.Front }, new Point(330.200, 340.11), new Size(8, 8), false);
            mainBodyPartAdorners.Add(a);
            a = CreateMainBodyPart(humanBody, HumanBodyPart.LeftHamate, new List<HumanBodyView>() { HumanBodyView.Front }, new Point(320.200, 340.11), new Size(8, 8), false);
            mainBodyPartAdorners.Add(a);
            a = CreateMainBodyPart(humanBody, HumanBodyPart.LeftMetacarpal, new List<HumanBodyView>() { HumanBodyView.Front }, new Point(350.200, 313.11), new Size(8, 8), false);
            mainBodyPartAdorners.Add(a);
            // The toe and foot-bone parts are 5 by 5 squares along Y values between 520.11 and
            // 532.11.
            a = CreateMainBodyPart(humanBody, HumanBodyPart.RightInferiorPhalanx, new List<HumanBodyView>() { HumanBodyView.Front }, new Point(160.200, 520.11), new Size(5, 5), false);
            mainBodyPartAdorners.Add(a);
            a = CreateMainBodyPart(humanBody, HumanBodyPart.RightMedialPhalanx, new List<HumanBodyView>() { HumanBodyView.Front }, new Point(168.200, 528.11), new Size(5, 5), false);
            mainBodyPartAdorners.Add(a);
            a = CreateMainBodyPart(humanBody, HumanBodyPart.RightLateralPhalanx, new List<HumanBodyView>() { HumanBodyView.Front }, new Point(175.200, 530.11), new Size(5, 5), false);
            mainBodyPartAdorners.Add(a);
            a = CreateMainBodyPart(humanBody, HumanBodyPart.RightPhalanx, new List<HumanBodyView>() { HumanBodyView.Front }, new Point(183.200, 532.11), new Size(5, 5), false);
            mainBodyPartAdorners.Add(a);
            a = CreateMainBodyPart(humanBody, HumanBodyPart.RightMetatarsal, new List<HumanBodyView>() { HumanBodyView.Front }, new Point(195.200, 530.11), new Size(5, 5), false);
            mainBodyPartAdorners.Add(a);
            a = CreateMainBodyPart(humanBody, HumanBodyPart.LeftInferiorPhalanx, new List<HumanBodyView>() { HumanBodyView.Front }, new Point(248.200, 520.11), new Size(5, 5), false);
            mainBodyPartAdorners.Add(a);
            a = CreateMainBodyPart(humanBody, HumanBodyPart.LeftMedialPhalanx, new List<HumanBodyView>() { HumanBodyView.Front }, new Point(243.200, 528.11), new Size(5, 5), false);
            mainBodyPartAdorners.Add(a);
            a = CreateMainBodyPart(humanBody, HumanBodyPart.LeftLateralPhalanx, new List<HumanBodyView>() { HumanBodyView.Front }, new Point(235.200, 530.11), new Size(5, 5), false);
            mainBodyPartAdorners.Add(a);
            a = CreateMainBodyPart(humanBody, HumanBodyPart.LeftPhalanx, new List<HumanBodyView>() { HumanBodyView.Front }, new Point(225.200, 532.11), new Size(5, 5), false);
            mainBodyPartAdorners.Add(a);
            a = CreateMainBodyPart(humanBody, HumanBodyPart.LeftMetatarsal, new List<HumanBodyView>() { HumanBodyView.Front }, new Point(215.200, 530.11), new Size(5, 5), false);
            mainBodyPartAdorners.Add(a);
            // These share X with the biceps but are shorter, so in Y they cover 235.11 to 272.11,
            // inside the bicep range of 235.5 to 291.5 apart from its top edge.
            a = CreateMainBodyPart(humanBody, HumanBodyPart.LeftArm, new List<HumanBodyView>() { HumanBodyView.Front }, new Point(125.200, 235.11), new Size(38, 37), false);
            mainBodyPartAdorners.Add(a);
            a = CreateMainBodyPart(humanBody, HumanBodyPart.RightArm, new List<HumanBodyView>() { HumanBodyView.Front }, new Point(256.200, 235.11), new Size(38, 37), false);
            mainBodyPartAdorners.Add(a);
            // In the back view, ShoulderBlade covers Y 230 to 351 and UpperBack covers 214 to 399
            // at nearly the same X and width, so one region lies almost wholly inside the other.
            a = CreateMainBodyPart(humanBody, HumanBodyPart.ShoulderBlade, new List<HumanBodyView>() { HumanBodyView.Back }, new Point(166, 230), new Size(89, 121), true);
            mainBodyPartAdorners.Add(a);
            a = CreateMainBodyPart(humanBody, HumanBodyPart.UpperBack, new List<HumanBodyView>() { HumanBodyView.Back }, new Point(166, 214), new Size(90, 185), true);
            mainBodyPartAdorners.Add(a);
            // The triceps are 22 by 22 and share Y 268.11, placed at X 100.2 and 300.2.
            a = CreateMainBodyPart(humanBody, HumanBodyPart.LeftTricep, new List<HumanBodyView>() { HumanBodyView.Back }, new Point(100.200, 268.11), new Size(22, 22), false);
            mainBodyPartAdorners.Add(a);
            a = CreateMainBodyPart(humanBody, HumanBodyPart.RightTricep, new List<HumanBodyView>() { HumanBodyView.Back }, new Point(300.200, 268.11), new Size(22, 22), false);
            mainBodyPartAdorners.Add(a);
            // The buttocks are 40 by 40 at the same Y. The left spans X 163.2 to 203.2, leaving a
            // 10-unit gap before the right starts at 213.2.
            a = CreateMainBodyPart(humanBody, HumanBodyPart.RightButtock, new List<HumanBodyView>() { HumanBodyView.Back }, new Point(213.200, 358.11), new Size(40, 40), false);
            mainBodyPartAdorners.Add(a);
            a = CreateMainBodyPart(humanBody, HumanBodyPart.LeftButtock, new List<HumanBodyView>() { HumanBodyView.Back }, new Point(163.200, 358.11), new Size(40, 40), false);
            mainBodyPartAdorners.Add(a);
            // RightElbow uses the same point and size as the front-view RightHand, (318.2, 305.11)
            // at 22 by 22, but in the Back view. LeftElbow sits at X 80.2, while LeftHand sits at
            // 75.2.
            a = CreateMainBodyPart(humanBody, HumanBodyPart.RightElbow, new List<HumanBodyView>() { HumanBodyView.Back }, new Point(318.200, 305.11), new Size(22, 22), false);
            mainBodyPartAdorners.Add(a);
            a = CreateMainBodyPart(humanBody, HumanBodyPart.LeftElbow, new List<HumanBodyView>() { HumanBodyView.Back }, new Point(80.200, 305.11), new Size(22, 22), false);
            mainBodyPartAdorners.Add(a);
            // The soles appear only in the Bottom view. They are 90 by 90 at Y 271.11, with the
            // left spanning X 100.2 to 190.2 and the right starting at 215.2.
            a = CreateMainBodyPart(humanBody, HumanBodyPart.LeftSole, new List<HumanBodyView>() { HumanBodyView.Bottom }, new Point(100.200, 271.11), new Size(90, 90), false);
            mainBodyPartAdorners.Add(a);
            a = CreateMainBodyPart(humanBody, HumanBodyPart.RightSole, new List<HumanBodyView>() { HumanBodyView.Bottom }, new Point(215.200, 271.11), new Size(90, 90), false);
            mainBodyPartAdorners.Add(a);
        }
    }
}
