/*
 * Builds rectangle adorners that mark regions on a human body image: a fixed table of main regions
 * for the male figure, and sets of sub regions chosen by body type. Each region is a
 * RectangleAdorner built from the image, a HumanBodyPart, the views it belongs to, a start point
 * and a size. Its display name is looked up in BodyPartNames under the enum member's name. Main
 * regions carry a HasSubBodyPart flag and are appended to a list the caller supplies, while sub
 * regions are flagged IsSubBodyPart and CreateSubBodyParts returns them in a new list.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using telviRo.Application.Views.Adorners;
using telviRo.Application.ViewModels;

namespace telviRo.Presentation.UserControls
{
    public static partial class HumanBodyPartHelper
    {
        /// <summary>
        /// Appends one adorner per call below to the caller's list, in source order, without
        /// clearing it first, so anything already in the list stays ahead of these entries. Each
        /// call tags its region with exactly one HumanBodyView: FullView, SeparateView or BackView.
        /// A part such as Shoulder or Elbow can appear more than once, with a separate rectangle
        /// for each view.
        /// </summary>
        private static void CreateMainBodyPartForMale(Image humanBody, List<Adorner> mainBodyPartAdorners)
        {
            // One variable is reused for every region; each value is added to the list before the
            // next call overwrites it.
            Adorner bodyPart;
            // The FullView shoulder spans y 47.5 to 65.5 (47.5 + 18), which is exactly where
            // Collar starts below, so moving one of these edges opens a gap or an overlap between
            // them.
            bodyPart = CreateMainBodyPart(humanBody, HumanBodyPart.Shoulder, new List<HumanBodyView> { HumanBodyView.FullView }, new Point(180.2, 47.5), new Size(57, 18), false);
            mainBodyPartAdorners.Add(bodyPart);
            // Same start as the FullView shoulder, but it is 67.5 tall instead of 18, so in
            // SeparateView it reaches y 115.
            bodyPart = CreateMainBodyPart(humanBody, HumanBodyPart.Shoulder, new List<HumanBodyView> { HumanBodyView.SeparateView }, new Point(180.2, 47.5), new Size(57, 67.5), false);
            mainBodyPartAdorners.Add(bodyPart);
            // Starts at 80.5, which is Collar's 65.5 plus Collar's height of 15, so Shoulder,
            // Collar and Neck stack without gaps in FullView.
            bodyPart = CreateMainBodyPart(humanBody, HumanBodyPart.Neck, new List<HumanBodyView> { HumanBodyView.FullView }, new Point(180.2, 80.5), new Size(57, 34.5), false);
            mainBodyPartAdorners.Add(bodyPart);
            // Abdomen ends at 148.75 + 52.5 = 201.25, the y where Hip starts, and Hip ends at
            // 201.25 + 70.5 = 271.75, a quarter unit above Thigh's 272.
            bodyPart = CreateMainBodyPart(humanBody, HumanBodyPart.Abdomen, new List<HumanBodyView> { HumanBodyView.FullView }, new Point(158.3, 148.75), new Size(102, 52.5), false);
            mainBodyPartAdorners.Add(bodyPart);
            // Passing true marks Hip as having sub parts; in this table only Hip, Collar, BackHip
            // and BackTorso pass true.
            bodyPart = CreateMainBodyPart(humanBody, HumanBodyPart.Hip, new List<HumanBodyView> { HumanBodyView.FullView }, new Point(160.8, 201.25), new Size(96.5, 70.5), true);
            mainBodyPartAdorners.Add(bodyPart);
            bodyPart = CreateMainBodyPart(humanBody, HumanBodyPart.Thigh, new List<HumanBodyView> { HumanBodyView.FullView }, new Point(158.8, 272), new Size(98.5, 64), false);
            mainBodyPartAdorners.Add(bodyPart);
            // Elbow has a FullView rectangle here and a SeparateView rectangle on the next call,
            // at (187.8, 104) instead of (190.8, 117) with the same 40.5 by 30 size.
            bodyPart = CreateMainBodyPart(humanBody, HumanBodyPart.Elbow, new List<HumanBodyView> { HumanBodyView.FullView }, new Point(190.8, 117), new Size(40.5, 30), false);
            mainBodyPartAdorners.Add(bodyPart);
            bodyPart = CreateMainBodyPart(humanBody, HumanBodyPart.Elbow, new List<HumanBodyView> { HumanBodyView.SeparateView }, new Point(187.8, 104), new Size(40.5, 30), false);
            mainBodyPartAdorners.Add(bodyPart);
            // The two wrists share y and size and differ only in x (220.2 against 178.2); most
            // right and left pairs below follow the same pattern.
            bodyPart = CreateMainBodyPart(humanBody, HumanBodyPart.RightHandWrist, new List<HumanBodyView> { HumanBodyView.FullView }, new Point(220.2, 515.11), new Size(21, 8), false);
            mainBodyPartAdorners.Add(bodyPart);
            bodyPart = CreateMainBodyPart(humanBody, HumanBodyPart.LeftHandWrist, new List<HumanBodyView> { HumanBodyView.FullView }, new Point(178.2, 515.11), new Size(21, 8), false);
            mainBodyPartAdorners.Add(bodyPart);
            // The arms share y 150.75 and size 40 by 93.5. LeftArm spans x 118.3 to 158.3 and
            // RightArm spans 260.8 to 300.8, so they sit on either side of Abdomen's x range,
            // 158.3 to 260.3.
            bodyPart = CreateMainBodyPart(humanBody, HumanBodyPart.RightArm, new List<HumanBodyView> { HumanBodyView.FullView }, new Point(260.8, 150.75), new Size(40, 93.5), false);
            mainBodyPartAdorners.Add(bodyPart);
            bodyPart = CreateMainBodyPart(humanBody, HumanBodyPart.LeftArm, new List<HumanBodyView> { HumanBodyView.FullView }, new Point(118.3, 150.75), new Size(40, 93.5), false);
            mainBodyPartAdorners.Add(bodyPart);
            bodyPart = CreateMainBodyPart(humanBody, HumanBodyPart.RightKnee, new List<HumanBodyView> { HumanBodyView.FullView }, new Point(308.2, 304.11), new Size(30, 30), false);
            mainBodyPartAdorners.Add(bodyPart);
            bodyPart = CreateMainBodyPart(humanBody, HumanBodyPart.LeftKnee, new List<HumanBodyView> { HumanBodyView.FullView }, new Point(81.2, 304.11), new Size(30, 30), false);
            mainBodyPartAdorners.Add(bodyPart);
            bodyPart = CreateMainBodyPart(humanBody, HumanBodyPart.RightFoot, new List<HumanBodyView> { HumanBodyView.FullView }, new Point(222.2, 400.11), new Size(33, 33), false);
            mainBodyPartAdorners.Add(bodyPart);
            bodyPart = CreateMainBodyPart(humanBody, HumanBodyPart.LeftFoot, new List<HumanBodyView> { HumanBodyView.FullView }, new Point(162.2, 400.11), new Size(33, 33), false);
            mainBodyPartAdorners.Add(bodyPart);
            bodyPart = CreateMainBodyPart(humanBody, HumanBodyPart.RightShank, new List<HumanBodyView> { HumanBodyView.FullView }, new Point(215.2, 434.11), new Size(42, 80), false);
            mainBodyPartAdorners.Add(bodyPart);
            bodyPart = CreateMainBodyPart(humanBody, HumanBodyPart.LeftShank, new List<HumanBodyView> { HumanBodyView.FullView }, new Point(159.2, 434.11), new Size(42, 80), false);
            mainBodyPartAdorners.Add(bodyPart);
            bodyPart = CreateMainBodyPart(humanBody, HumanBodyPart.RightForearm, new List<HumanBodyView> { HumanBodyView.FullView }, new Point(215.8, 336.165), new Size(44.5, 64), false);
            mainBodyPartAdorners.Add(bodyPart);
            bodyPart = CreateMainBodyPart(humanBody, HumanBodyPart.LeftForearm, new List<HumanBodyView> { HumanBodyView.FullView }, new Point(154.8, 336.165), new Size(44.5, 64), false);
            mainBodyPartAdorners.Add(bodyPart);
            bodyPart = CreateMainBodyPart(humanBody, HumanBodyPart.RightFingers, new List<HumanBodyView> { HumanBodyView.FullView }, new Point(300.2, 293.11), new Size(20, 8), false);
            mainBodyPartAdorners.Add(bodyPart);
            bodyPart = CreateMainBodyPart(humanBody, HumanBodyPart.LeftFingers, new List<HumanBodyView> { HumanBodyView.FullView }, new Point(95.2, 293.11), new Size(20, 8), false);
            mainBodyPartAdorners.Add(bodyPart);
            bodyPart = CreateMainBodyPart(humanBody, HumanBodyPart.RightCalf, new List<HumanBodyView> { HumanBodyView.FullView }, new Point(275.2, 230.11), new Size(38, 68), false);
            mainBodyPartAdorners.Add(bodyPart);
            bodyPart = CreateMainBodyPart(humanBody, HumanBodyPart.LeftCalf, new List<HumanBodyView> { HumanBodyView.FullView }, new Point(102.2, 230.11), new Size(38, 68), false);
            mainBodyPartAdorners.Add(bodyPart);
            bodyPart = CreateMainBodyPart(humanBody, HumanBodyPart.RightPalm, new List<HumanBodyView> { HumanBodyView.FullView }, new Point(217.2, 524.11), new Size(27, 24), false);
            mainBodyPartAdorners.Add(bodyPart);
            bodyPart = CreateMainBodyPart(humanBody, HumanBodyPart.LeftPalm, new List<HumanBodyView> { HumanBodyView.FullView }, new Point(172.2, 524.11), new Size(27, 24), false);
            mainBodyPartAdorners.Add(bodyPart);
            // Collar fills y 65.5 to 80.5, between the FullView shoulder and Neck, and is the
            // second FullView region flagged with sub parts.
            bodyPart = CreateMainBodyPart(humanBody, HumanBodyPart.Collar, new List<HumanBodyView> { HumanBodyView.FullView }, new Point(181.2, 65.5), new Size(57, 15), true);
            mainBodyPartAdorners.Add(bodyPart);
            // The face regions from here to Chin are all 8 by 8 and are grouped by x, the
            // left-named ones near 53 to 88 and the right-named ones near 327 to 358.
            bodyPart = CreateMainBodyPart(humanBody, HumanBodyPart.LeftEar, new List<HumanBodyView> { HumanBodyView.FullView }, new Point(53.2, 342.11), new Size(8, 8), false);
            mainBodyPartAdorners.Add(bodyPart);
            bodyPart = CreateMainBodyPart(humanBody, HumanBodyPart.LeftCheek, new List<HumanBodyView> { HumanBodyView.FullView }, new Point(60.2, 346.11), new Size(8, 8), false);
            mainBodyPartAdorners.Add(bodyPart);
            bodyPart = CreateMainBodyPart(humanBody, HumanBodyPart.UpperLip, new List<HumanBodyView> { HumanBodyView.FullView }, new Point(69.2, 349.11), new Size(8, 8), false);
            mainBodyPartAdorners.Add(bodyPart);
            bodyPart = CreateMainBodyPart(humanBody, HumanBodyPart.LeftTemple, new List<HumanBodyView> { HumanBodyView.FullView }, new Point(80.2, 344.11), new Size(8, 8), false);
            mainBodyPartAdorners.Add(bodyPart);
            bodyPart = CreateMainBodyPart(humanBody, HumanBodyPart.Jaw, new List<HumanBodyView> { HumanBodyView.FullView }, new Point(58.2, 319.11), new Size(8, 8), false);
            mainBodyPartAdorners.Add(bodyPart);
            bodyPart = CreateMainBodyPart(humanBody, HumanBodyPart.RightEar, new List<HumanBodyView> { HumanBodyView.FullView }, new Point(350.2, 340.11), new Size(8, 8), false);
            mainBodyPartAdorners.Add(bodyPart);
            bodyPart = CreateMainBodyPart(humanBody, HumanBodyPart.RightCheek, new List<HumanBodyView> { HumanBodyView.FullView }, new Point(345.2, 345.11), new Size(8, 8), false);
            mainBodyPartAdorners.Add(bodyPart);
            bodyPart = CreateMainBodyPart(humanBody, HumanBodyPart.LowerLip, new List<HumanBodyView> { HumanBodyView.FullView }, new Point(337.2, 346.11), new Size(8, 8), false);
            mainBodyPartAdorners.Add(bodyPart);
            bodyPart = CreateMainBodyPart(humanBody, HumanBodyPart.RightTemple, new List<HumanBodyView> { HumanBodyView.FullView }, new Point(327.2, 343.11), new Size(8, 8), false);
            mainBodyPartAdorners.Add(bodyPart);
            bodyPart = CreateMainBodyPart(humanBody, HumanBodyPart.Chin, new List<HumanBodyView> { HumanBodyView.FullView }, new Point(346.2, 317.11), new Size(8, 8), false);
            mainBodyPartAdorners.Add(bodyPart);
            // The heel, sole and toe regions are 5 by 5 and step along a short row at y 559.11 to
            // 562.11. Their x values run 162.2 to 185.2 for the right-named parts and 226.2 to
            // 255.2 for the left-named ones.
            bodyPart = CreateMainBodyPart(humanBody, HumanBodyPart.RightHeel, new List<HumanBodyView> { HumanBodyView.FullView }, new Point(162.2, 559.11), new Size(5, 5), false);
            mainBodyPartAdorners.Add(bodyPart);
            bodyPart = CreateMainBodyPart(humanBody, HumanBodyPart.RightSole, new List<HumanBodyView> { HumanBodyView.FullView }, new Point(167.2, 560.11), new Size(5, 5), false);
            mainBodyPartAdorners.Add(bodyPart);
            bodyPart = CreateMainBodyPart(humanBody, HumanBodyPart.RightBigToe, new List<HumanBodyView> { HumanBodyView.FullView }, new Point(172.2, 561.11), new Size(5, 5), false);
            mainBodyPartAdorners.Add(bodyPart);
            bodyPart = CreateMainBodyPart(humanBody, HumanBodyPart.RightToe2, new List<HumanBodyView> { HumanBodyView.FullView }, new Point(178.2, 562.11), new Size(5, 5), false);
            mainBodyPartAdorners.Add(bodyPart);
            bodyPart = CreateMainBodyPart(humanBody, HumanBodyPart.RightToe5, new List<HumanBodyView> { HumanBodyView.FullView }, new Point(185.2, 562.11), new Size(5, 5), false);
            mainBodyPartAdorners.Add(bodyPart);
            bodyPart = CreateMainBodyPart(humanBody, HumanBodyPart.LeftHeel, new List<HumanBodyView> { HumanBodyView.FullView }, new Point(250.2, 559.11), new Size(5, 5), false);
            mainBodyPartAdorners.Add(bodyPart);
            bodyPart = CreateMainBodyPart(humanBody, HumanBodyPart.LeftSole, new List<HumanBodyView> { HumanBodyView.FullView }, new Point(245.2, 560.11), new Size(5, 5), false);
            mainBodyPartAdorners.Add(bodyPart);
            bodyPart = CreateMainBodyPart(humanBody, HumanBodyPart.LeftBigToe, new List<HumanBodyView> { HumanBodyView.FullView }, new Point(240.2, 561.11), new Size(5, 5), false);
            mainBodyPartAdorners.Add(bodyPart);
            bodyPart = CreateMainBodyPart(humanBody, HumanBodyPart.LeftToe2, new List<HumanBodyView> { HumanBodyView.FullView }, new Point(234.2, 562.11), new Size(5, 5), false);
            mainBodyPartAdorners.Add(bodyPart);
            bodyPart = CreateMainBodyPart(humanBody, HumanBodyPart.LeftToe5, new List<HumanBodyView> { HumanBodyView.FullView }, new Point(226.2, 562.11), new Size(5, 5), false);
            mainBodyPartAdorners.Add(bodyPart);
            // These thigh regions start within a pixel of LeftArm and RightArm, share their 40
            // width and are also FullView, so each lies inside the upper part of the matching arm
            // rectangle.
            bodyPart = CreateMainBodyPart(humanBody, HumanBodyPart.LeftThigh, new List<HumanBodyView> { HumanBodyView.FullView }, new Point(118.2, 150.11), new Size(40, 45), false);
            mainBodyPartAdorners.Add(bodyPart);
            bodyPart = CreateMainBodyPart(humanBody, HumanBodyPart.RightThigh, new List<HumanBodyView> { HumanBodyView.FullView }, new Point(260.2, 150.11), new Size(40, 45), false);
            mainBodyPartAdorners.Add(bodyPart);
            // BackHip and BackTorso are SeparateView regions that both have sub parts. BackTorso
            // spans y 96 to 321 and BackHip spans y 141 to 269 at the same x of 158, so BackHip
            // lies inside BackTorso.
            bodyPart = CreateMainBodyPart(humanBody, HumanBodyPart.BackHip, new List<HumanBodyView> { HumanBodyView.SeparateView }, new Point(158, 141), new Size(97, 128), true);
            mainBodyPartAdorners.Add(bodyPart);
            bodyPart = CreateMainBodyPart(humanBody, HumanBodyPart.BackTorso, new List<HumanBodyView> { HumanBodyView.SeparateView }, new Point(158, 96), new Size(98, 225), true);
            mainBodyPartAdorners.Add(bodyPart);
            bodyPart = CreateMainBodyPart(humanBody, HumanBodyPart.LeftElbow, new List<HumanBodyView> { HumanBodyView.SeparateView }, new Point(120.2, 234.11), new Size(23, 23), false);
            mainBodyPartAdorners.Add(bodyPart);
            bodyPart = CreateMainBodyPart(humanBody, HumanBodyPart.RightElbow, new List<HumanBodyView> { HumanBodyView.SeparateView }, new Point(272.2, 234.11), new Size(23, 23), false);
            mainBodyPartAdorners.Add(bodyPart);
            // Rib spans x 160.2 to 208.2 and Chest starts at 208.2, so the two 48 by 48 squares
            // sit edge to edge.
            bodyPart = CreateMainBodyPart(humanBody, HumanBodyPart.Rib, new List<HumanBodyView> { HumanBodyView.SeparateView }, new Point(160.2, 277.11), new Size(48, 48), false);
            mainBodyPartAdorners.Add(bodyPart);
            bodyPart = CreateMainBodyPart(humanBody, HumanBodyPart.Chest, new List<HumanBodyView> { HumanBodyView.SeparateView }, new Point(208.2, 277.11), new Size(48, 48), false);
            mainBodyPartAdorners.Add(bodyPart);
            bodyPart = CreateMainBodyPart(humanBody, HumanBodyPart.RightWrist, new List<HumanBodyView> { HumanBodyView.SeparateView }, new Point(303.2, 305.11), new Size(27, 27), false);
            mainBodyPartAdorners.Add(bodyPart);
            bodyPart = CreateMainBodyPart(humanBody, HumanBodyPart.LeftWrist, new List<HumanBodyView> { HumanBodyView.SeparateView }, new Point(90.2, 305.11), new Size(27, 27), false);
            mainBodyPartAdorners.Add(bodyPart);
            // The armpits are the only BackView regions in this table; each is 94 by 210, and the
            // pair differs only in x.
            bodyPart = CreateMainBodyPart(humanBody, HumanBodyPart.LeftArmpit, new List<HumanBodyView> { HumanBodyView.BackView }, new Point(92.2, 197.11), new Size(94, 210), false);
            mainBodyPartAdorners.Add(bodyPart);
            bodyPart = CreateMainBodyPart(humanBody, HumanBodyPart.RightArmpit, new List<HumanBodyView> { HumanBodyView.BackView }, new Point(232.2, 197.11), new Size(94, 210), false);
            mainBodyPartAdorners.Add(bodyPart);
        }

        /// <summary>
        /// Builds a single main region and returns it typed as the base Adorner. Every argument
        /// except hasSubBodyPart passes unchanged to the RectangleAdorner constructor, so
        /// coordinates are in whatever space RectangleAdorner uses for its image.
        /// </summary>
        private static Adorner CreateMainBodyPart(Image humanBody, HumanBodyPart bodyPart, List<HumanBodyView> belongsTo, Point startLocation, Size size, bool hasSubBodyPart)
        {
            RectangleAdorner rectAdorner = new RectangleAdorner(humanBody, bodyPart, belongsTo, startLocation, size);
            // The name and flag are set through IAdorner. With the 'as' cast, a RectangleAdorner
            // that did not implement IAdorner would give null here and throw
            // NullReferenceException on the next line.
            IAdorner adorner = rectAdorner as IAdorner;
            // The key is the enum member's name. For example, HumanBodyPart.RightKnee looks up
            // "RightKnee", so BodyPartNames needs an entry spelled exactly like each member passed
            // in.
            adorner.BodyPartName = BodyPartNames[bodyPart.ToString()];
            adorner.HasSubBodyPart = hasSubBodyPart;

            return rectAdorner;
        }

        /// <summary>
        /// Builds one rectangular sub region, named like a main region and marked as a sub part.
        /// </summary>
        private static Adorner CreateSubBodyPart(Image humanBody, HumanBodyPart bodyPart, List<HumanBodyView> belongsTo, Point startLocation, Size size)
        {
            // Sets the name and IsSubBodyPart directly on the RectangleAdorner, and takes no
            // hasSubBodyPart argument, so HasSubBodyPart keeps whatever value the constructor
            // leaves.
            RectangleAdorner rectAdorner = new RectangleAdorner(humanBody, bodyPart, belongsTo, startLocation, size);
            rectAdorner.BodyPartName = BodyPartNames[bodyPart.ToString()];
            rectAdorner.IsSubBodyPart = true;
            return rectAdorner;
        }

        /// <summary>
        /// Returns the sub regions for one body type, choosing the per-type builder with the switch
        /// below. Each builder fills the list that is passed to it.
        /// </summary>
        public static List<Adorner> CreateSubBodyParts(Image humanBody, HumanBodyType bodyType, HumanBodyView bodyView)
        {
            // A new list is created on every call, so each caller gets its own list and earlier
            // results are not shared or refilled.
            List<Adorner> subBodyPartAdorners = new List<Adorner>();

            // Only Male, Female, Boy and Infant have cases. Any other HumanBodyType value matches
            // none of them, and the method then returns an empty list instead of throwing.
            switch (bodyType)
            {
                case HumanBodyType.Male:
                    CreateSubBodyPartsForMale(humanBody, subBodyPartAdorners);
                    break;
                case HumanBodyType.Female:
                    CreateSubBodyPartsForFemale(humanBody, subBodyPartAdorners);
                    break;
                case HumanBodyType.Boy:
                    CreateSubBodyPartsForBoy(humanBody, subBodyPartAdorners);
                    break;
                case HumanBodyType.Infant:
                    CreateSubBodyPartsForInfant(humanBody, subBodyPartAdorners);
                    break;
            }
            return subBodyPartAdorners;
        }
    }
}
