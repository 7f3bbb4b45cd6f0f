/*
 * Builds the selectable regions laid over a body image for burn-area selection, and maps one
 * rotation step from a HumanBodyView to the next. CreateBodyPartsForTBSA picks a hard-coded layout
 * per body type. It makes rectangular parts through CreateBodyPartForTBSA and outlined parts as
 * PolygonDrawingAdorner, and tags each part with its side and a burn percentage. The four rotate
 * methods are pure lookups that return a new view; CreateBodyPartsForTBSA only checks whether a
 * view equals FrontView. Nothing is shared between calls, since every list and label variable is
 * local.
 */
using telviRo.Application.ViewModels;
using telviRo.Application.Views.Adorners;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace telviRo.Presentation.UserControls
{
    /// <summary>
    /// Helper for creating human body parts which can be selected by user and used as a part of UI.
    /// </summary>
    public static partial class HumanBodyPartHelper
    {
        /// <summary>
        /// Returns a new list of adorners for one body type and one view, all placed over humanBody
        /// in image coordinates. For the front the percentages add up to 4.5 + 1 + 9 + 9 + 9 + 9 +
        /// 4.5 + 4.5 = 50.5. For the back they add up to 4.5 + 9 + 9 + 9 + 9 + 4.5 + 4.5 = 49.5, so
        /// the two views together total 100.
        /// </summary>
        public static List<IAdorner> CreateBodyPartsForTBSA(Image humanBody, HumanBodyType bodyType, HumanBodyView bodyView)
        {
            // Starts empty and is only filled inside a matching case, so an unlisted body type
            // returns an empty list rather than throwing.
            List<IAdorner> bodyParts = new List<IAdorner>();
            IAdorner bodyPart;
            // Only FrontView counts as anterior. BackView, the side views, TopView, BottomView and
            // the diagonal views all get the posterior set of parts.
            bool isAnterior = bodyView == HumanBodyView.FrontView;
            // These four labels start as the plain sides and are used by the leg and arm parts at
            // the end of each case. The back-view block reassigns them first, so any new part that
            // uses them must come after that block.
            HumanBodyPart ARML = HumanBodyPart.ArmLeft;
            HumanBodyPart ARMR = HumanBodyPart.ArmRight;
            HumanBodyPart LEGL = HumanBodyPart.LegLeft;
            HumanBodyPart LEGR = HumanBodyPart.LegRight;
            // There is no default branch, so a body type without a case falls through to the
            // return with nothing added.
            switch (bodyType)
            {
                // Layout for the Age00M image. Each shape's Point is its top-left corner and its
                // Size its extent, so the head box spans x 180.2 to 237.2 and y 47.5 to 145.
                case HumanBodyType.Age00M:
                    {
                        // The head is added on both views at 4.5 each, which gives 9 for the whole
                        // head.
                        bodyPart = CreateBodyPartForTBSA(humanBody, isAnterior, HumanBodyPart.Head, 4.5, new Point(180.2, 47.5), new Size(57, 97.5));
                        bodyParts.Add(bodyPart);

                        // Front-only parts: a neck rectangle, a chest rectangle and a notched
                        // groin polygon.
                        if (isAnterior)
                        {
                            //Neck of Male Child
                            bodyPart = CreateBodyPartForTBSA(humanBody, isAnterior, HumanBodyPart.Neck, 1, new Point(195.3, 300), new Size(30, 36));
                            // This rectangle spans x 195.3 to 225.3 and y 300 to 336, exactly the
                            // notch cut out of the groin polygon below. The two shapes therefore
                            // sit side by side in the same band without overlapping.
                            bodyParts.Add(bodyPart);
                            //Torso of Male Child
                            bodyPart = CreateBodyPartForTBSA(humanBody, isAnterior, HumanBodyPart.Chest, 9, new Point(158.3, 148.75), new Size(102, 123));
                            bodyParts.Add(bodyPart);

                            // Outline of the front groin band, walked clockwise: across the top at
                            // y 272, down the right edge to 336, then in to x 225.3, up to 300,
                            // across to 195.3, down to 336 and out to the left edge. The inner
                            // steps cut the neck rectangle's box out of the band.
                            Point[] TorsoMaleKidFront = new Point[] { new Point(158.8,272) ,//start
                                                                        new Point(257,272),
                                                                        new Point(257,336),
                                                                        new Point(225.3,336),
                                                                        new Point(225.3,300),
                                                                        new Point(195.3,300),
                                                                        new Point(195.3,336),
                                                                        new Point(158.5,336) //end
                                                                        };
                            //Groin Male Child
                            bodyPart = new PolygonDrawingAdorner(humanBody, HumanBodyPart.Groin, new Point(158.8, 272), new Size(98.5, 64), TorsoMaleKidFront);
                            ((bodyPart as DrawingAdorner)).IsAnterior = isAnterior;
                            ((bodyPart as IBurntBodyAreaAdorner)).BurnPercentage = 9;

                            // The groin's start point and size are the band's bounding box (158.8
                            // + 98.5 = 257.3 wide, 272 + 64 = 336 tall), so they must be kept in
                            // step with the outline points if either changes.
                            bodyParts.Add(bodyPart);
                        }
                        // Back-only parts. The torso and lower band reuse the front boxes, but the
                        // band is a plain rectangle with no notch, and no neck is added.
                        if (!isAnterior)
                        {
                            // The shapes keep their on-image positions, but the labels swap. The
                            // shape on the image's left is now tagged ArmRight or LegRight, and
                            // the one on the right ArmLeft or LegLeft.
                            ARML = HumanBodyPart.ArmRight;
                            ARMR = HumanBodyPart.ArmLeft;
                            LEGL = HumanBodyPart.LegRight;
                            LEGR = HumanBodyPart.LegLeft;
                            //Torso of Male Child
                            bodyPart = CreateBodyPartForTBSA(humanBody, isAnterior, HumanBodyPart.Back, 9, new Point(158.3, 148.75), new Size(102, 123));
                            bodyParts.Add(bodyPart);
                            //Buttock Male Child
                            bodyPart = CreateBodyPartForTBSA(humanBody, isAnterior, HumanBodyPart.Groin, 9, new Point(158.8, 272), new Size(98.5, 64));
                            // Same box as the front groin band but with no notch, so it takes the
                            // full 9 on its own where the front splits that band into 9 plus the
                            // neck's 1.
                            bodyParts.Add(bodyPart);
                        }
                        //Leg L
                        bodyPart = CreateBodyPartForTBSA(humanBody, isAnterior, LEGL, 9, new Point(153.8, 336.165), new Size(45.5, 230));
                        // Legs start just under the groin band (y 336.165 against 336), and each
                        // gives 9 on either view.
                        bodyParts.Add(bodyPart);
                        //Leg R
                        bodyPart = CreateBodyPartForTBSA(humanBody, isAnterior, LEGR, 9, new Point(213.8, 335.165), new Size(45.5, 230));
                        bodyParts.Add(bodyPart);

                        // The left arm is a slanted four-corner outline. Its x values run from
                        // 50.2 to 170.2 and its y values from 140.5 to 380.5, which gives the
                        // start point (50.2, 140.5) and size 120 by 240 passed below.
                        Point[] ArmMaleKidFront = new Point[] { new Point(140.2, 140.5) ,//start
                                                                    new Point(170.2, 185.5),
                                                                    new Point(90.2, 380.5),
                                                                    new Point(50.2, 340.5) //end
                                                                    };
                        //Arm L
                        bodyPart = new PolygonDrawingAdorner(humanBody, ARML, new Point(50.2, 140.5), new Size(120, 240), ArmMaleKidFront);
                        ((bodyPart as DrawingAdorner)).IsAnterior = isAnterior;
                        ((bodyPart as IBurntBodyAreaAdorner)).BurnPercentage = 4.5;

                        bodyParts.Add(bodyPart);


                        // The right arm mirrors the left across the torso. Its x values run from
                        // 250.2 to 370.2 and its y values from 140.5 to 380.5, again 120 by 240.
                        Point[] ArmMaleKidFront2 = new Point[] { new Point(250.2, 185.5) ,//start
                                                                    new Point(275.2, 140.5),
                                                                    new Point(370.2, 340.5),
                                                                    new Point(320.2, 380.5) //end
                                                                    };
                        //Arm R
                        bodyPart = new PolygonDrawingAdorner(humanBody, ARMR, new Point(250.2, 140.5), new Size(120, 240), ArmMaleKidFront2);
                        ((bodyPart as DrawingAdorner)).IsAnterior = isAnterior;
                        ((bodyPart as IBurntBodyAreaAdorner)).BurnPercentage = 4.5;
                        // The arms are added last, after the back-view label swap, so ARML and
                        // ARMR already hold the side that matches the view.
                        bodyParts.Add(bodyPart);
                    }
                    break;

                // Age01M uses the same parts, percentages and order as Age00M; only the
                // coordinates differ.
                case HumanBodyType.Age01M:
                    {
                        bodyPart = CreateBodyPartForTBSA(humanBody, isAnterior, HumanBodyPart.Head, 4.5, new Point(184.2, 69.5), new Size(45, 79));
                        bodyParts.Add(bodyPart);

                        if (isAnterior)
                        {
                            //Neck of Male Child
                            bodyPart = CreateBodyPartForTBSA(humanBody, isAnterior, HumanBodyPart.Neck, 1, new Point(193, 300), new Size(30, 36));
                            bodyParts.Add(bodyPart);
                            //Torso of Male Child
                            bodyPart = CreateBodyPartForTBSA(humanBody, isAnterior, HumanBodyPart.Chest, 9, new Point(162.2, 159), new Size(94, 125));
                            bodyParts.Add(bodyPart);

                            // The notch here spans x 193 to 223 and y 300 to 336, matching the
                            // neck rectangle at (193, 300) with size 30 by 36.
                            Point[] TorsoMaleKidFront = new Point[] { new Point(156.2,284) ,//start
                                                                        new Point(256.2,284),
                                                                        new Point(256.2,336),
                                                                        new Point(223,336),
                                                                        new Point(223,300),
                                                                        new Point(193,300),
                                                                        new Point(193,336),
                                                                        new Point(156.2,336) //end
                                                                        };
                            //Groin Male Child
                            bodyPart = new PolygonDrawingAdorner(humanBody, HumanBodyPart.Groin, new Point(156.2, 284), new Size(100, 52), TorsoMaleKidFront);
                            ((bodyPart as DrawingAdorner)).IsAnterior = isAnterior;
                            ((bodyPart as IBurntBodyAreaAdorner)).BurnPercentage = 9;
                            bodyParts.Add(bodyPart);
                        }
                        if (!isAnterior)
                        {
                            // The labels swap as in Age00M, before any leg or arm is built.
                            ARML = HumanBodyPart.ArmRight;
                            ARMR = HumanBodyPart.ArmLeft;
                            LEGL = HumanBodyPart.LegRight;
                            LEGR = HumanBodyPart.LegLeft;
                            //Torso of Male Child
                            bodyPart = CreateBodyPartForTBSA(humanBody, isAnterior, HumanBodyPart.Back, 9, new Point(162.2, 159), new Size(94, 125));
                            bodyParts.Add(bodyPart);
                            //Buttock Male Child
                            bodyPart = CreateBodyPartForTBSA(humanBody, isAnterior, HumanBodyPart.Groin, 9, new Point(156.2, 284), new Size(100, 52));
                            bodyParts.Add(bodyPart);
                        }

                        //Leg L
                        bodyPart = CreateBodyPartForTBSA(humanBody, isAnterior, LEGL, 9, new Point(156.2, 336.11), new Size(45, 230));
                        bodyParts.Add(bodyPart);
                        //Leg R
                        bodyPart = CreateBodyPartForTBSA(humanBody, isAnterior, LEGR, 9, new Point(212.2, 336.11), new Size(45, 230));
                        bodyParts.Add(bodyPart);

                        // Bounding box of these points: x 68.2 to 170.2 is 102 wide and y 160.5 to
                        // 370.5 is 210 tall, matching the size below.
                        Point[] ArmMaleKidFront = new Point[] { new Point(145.2, 160.5) ,//start
                                                                    new Point(170.2, 185.5),
                                                                    new Point(90.2, 370.5),
                                                                    new Point(68.2, 330.5) //end
                                                                    };
                        //Arm L
                        bodyPart = new PolygonDrawingAdorner(humanBody, ARML, new Point(68.2, 160.5), new Size(102, 210), ArmMaleKidFront);
                        ((bodyPart as DrawingAdorner)).IsAnterior = isAnterior;
                        ((bodyPart as IBurntBodyAreaAdorner)).BurnPercentage = 4.5;
                        bodyParts.Add(bodyPart);

                        // This arm reaches x 350.2, so its box is 100 wide rather than 102, and
                        // the two arms are not exact mirrors in this layout.
                        Point[] ArmMaleKidFront2 = new Point[] { new Point(250.2, 185.5) ,//start
                                                                    new Point(275.2, 160.5),
                                                                    new Point(350.2, 330.5),
                                                                    new Point(320.2, 370.5) //end
                                                                    };
                        //Arm R
                        bodyPart = new PolygonDrawingAdorner(humanBody, ARMR, new Point(250.2, 160.5), new Size(100, 210), ArmMaleKidFront2);
                        ((bodyPart as DrawingAdorner)).IsAnterior = isAnterior;
                        ((bodyPart as IBurntBodyAreaAdorner)).BurnPercentage = 4.5;
                        bodyParts.Add(bodyPart);
                    }
                    break;

                // Age05M follows the same structure. Its neck is 32 tall instead of 36 so that it
                // ends at the band's lower edge of 332.
                case HumanBodyType.Age05M:
                    {
                        bodyPart = CreateBodyPartForTBSA(humanBody, isAnterior, HumanBodyPart.Head, 4.5, new Point(173.2, 56.5), new Size(66, 98));
                        bodyParts.Add(bodyPart);
                        if (isAnterior)
                        {
                            //Neck of Male Child
                            bodyPart = CreateBodyPartForTBSA(humanBody, isAnterior, HumanBodyPart.Neck, 1, new Point(192.3, 300), new Size(30, 32));
                            bodyParts.Add(bodyPart);
                            //Torso of Male Child
                            bodyPart = CreateBodyPartForTBSA(humanBody, isAnterior, HumanBodyPart.Chest, 9, new Point(162.2, 160.5), new Size(93, 119));
                            bodyParts.Add(bodyPart);

                            // The notch spans x 192.3 to 222.3 and y 300 to 332, the same box as
                            // the neck rectangle above.
                            Point[] TorsoMaleKidFront = new Point[] { new Point(158.2,282) ,//start
                                                                        new Point(252.2,282),
                                                                        new Point(252.2,332),
                                                                        new Point(222.3,332),
                                                                        new Point(222.3,300),
                                                                        new Point(192.3,300),
                                                                        new Point(192.3,332),
                                                                        new Point(158.2,332) //end
                                                                        };
                            //Groin Male Child
                            bodyPart = new PolygonDrawingAdorner(humanBody, HumanBodyPart.Groin, new Point(158.2, 282), new Size(94, 50), TorsoMaleKidFront);
                            ((bodyPart as DrawingAdorner)).IsAnterior = isAnterior;
                            ((bodyPart as IBurntBodyAreaAdorner)).BurnPercentage = 9;

                            bodyParts.Add(bodyPart);
                        }
                        if (!isAnterior)
                        {
                            ARML = HumanBodyPart.ArmRight;
                            ARMR = HumanBodyPart.ArmLeft;
                            LEGL = HumanBodyPart.LegRight;
                            LEGR = HumanBodyPart.LegLeft;
                            //Torso of Male Child
                            bodyPart = CreateBodyPartForTBSA(humanBody, isAnterior, HumanBodyPart.Back, 9, new Point(162.2, 160.5), new Size(93, 119));
                            bodyParts.Add(bodyPart);
                            //Buttock Male Child
                            bodyPart = CreateBodyPartForTBSA(humanBody, isAnterior, HumanBodyPart.Groin, 9, new Point(158.2, 282), new Size(94, 50));
                            bodyParts.Add(bodyPart);
                        }


                        //Leg L
                        bodyPart = CreateBodyPartForTBSA(humanBody, isAnterior, LEGL, 9, new Point(157.2, 332.11), new Size(42, 230));
                        bodyParts.Add(bodyPart);
                        //Leg R
                        bodyPart = CreateBodyPartForTBSA(humanBody, isAnterior, LEGR, 9, new Point(213.2, 332.11), new Size(42, 230));
                        bodyParts.Add(bodyPart);
                        // Bounding box of the points: x 30.2 to 170.2 is 140 and y 150.5 to 355.5
                        // is 205, the values passed to the adorner below.
                        Point[] ArmMaleKidFront = new Point[] { new Point(140.2, 150.5) ,//start
                                                                    new Point(170.2, 185.5),
                                                                    new Point(70.2, 355.5),
                                                                    new Point(30.2, 330.5) //end
                                                                    };
                        //Arm L
                        bodyPart = new PolygonDrawingAdorner(humanBody, ARML, new Point(30.2, 150.5), new Size(140, 205), ArmMaleKidFront);
                        ((bodyPart as DrawingAdorner)).IsAnterior = isAnterior;
                        ((bodyPart as IBurntBodyAreaAdorner)).BurnPercentage = 4.5;
                        bodyParts.Add(bodyPart);

                        // For this arm x runs from 250.2 to 385.2 and y from 160.5 to 355.5,
                        // giving 135 by 195. The first point sits lower (190.5) than the top edge
                        // (160.5).
                        Point[] ArmMaleKidFront2 = new Point[] { new Point(250.2, 190.5) ,//start
                                                                new Point(275.2, 160.5),
                                                                new Point(385.2, 330.5),
                                                                new Point(330.2, 355.5) //end
                                                                    };
                        //Arm R
                        bodyPart = new PolygonDrawingAdorner(humanBody, ARMR, new Point(250.2, 160.5), new Size(135, 195), ArmMaleKidFront2);
                        ((bodyPart as DrawingAdorner)).IsAnterior = isAnterior;
                        ((bodyPart as IBurntBodyAreaAdorner)).BurnPercentage = 4.5;
                        bodyParts.Add(bodyPart);
                    }
                    break;

                // Age10M sits lower on the image. The head starts at y 128.5 and the neck is only
                // 20 by 15, still matching the notch of the band below.
                case HumanBodyType.Age10M:
                    {
                        bodyPart = CreateBodyPartForTBSA(humanBody, isAnterior, HumanBodyPart.Head, 4.5, new Point(164.2, 128.5), new Size(84, 105));
                        bodyParts.Add(bodyPart);
                        if (isAnterior)
                        {
                            //Neck of Male Child
                            bodyPart = CreateBodyPartForTBSA(humanBody, isAnterior, HumanBodyPart.Neck, 1, new Point(197.3, 370), new Size(20, 15));
                            bodyParts.Add(bodyPart);
                            //Torso of Male Child
                            bodyPart = CreateBodyPartForTBSA(humanBody, isAnterior, HumanBodyPart.Chest, 9, new Point(166.2, 235.5), new Size(87, 108));
                            bodyParts.Add(bodyPart);

                            // The notch spans x 197.3 to 217.3 and y 370 to 385, exactly the neck
                            // box (197.3 + 20, 370 + 15).
                            Point[] TorsoMaleKidFront = new Point[] { new Point(164.2,343) ,//start
                                                                        new Point(251.2,343),
                                                                        new Point(251.2,385),
                                                                        new Point(217.3,385),
                                                                        new Point(217.3,370),
                                                                        new Point(197.3,370),
                                                                        new Point(197.3,385),
                                                                        new Point(164.2,385) //end
                                                                        };
                            //Groin Male Child
                            bodyPart = new PolygonDrawingAdorner(humanBody, HumanBodyPart.Groin, new Point(164.2, 343), new Size(87, 42), TorsoMaleKidFront);
                            ((bodyPart as DrawingAdorner)).IsAnterior = isAnterior;
                            ((bodyPart as IBurntBodyAreaAdorner)).BurnPercentage = 9;

                            bodyParts.Add(bodyPart);
                        }
                        if (!isAnterior)
                        {
                            ARML = HumanBodyPart.ArmRight;
                            ARMR = HumanBodyPart.ArmLeft;
                            LEGL = HumanBodyPart.LegRight;
                            LEGR = HumanBodyPart.LegLeft;
                            //Torso of Male Child
                            bodyPart = CreateBodyPartForTBSA(humanBody, isAnterior, HumanBodyPart.Back, 9, new Point(166.2, 235.5), new Size(87, 108));
                            bodyParts.Add(bodyPart);
                            //Buttock Male Child
                            bodyPart = CreateBodyPartForTBSA(humanBody, isAnterior, HumanBodyPart.Groin, 9, new Point(164.2, 343), new Size(87, 42));
                            bodyParts.Add(bodyPart);
                        }

                        //Leg L
                        bodyPart = CreateBodyPartForTBSA(humanBody, isAnterior, LEGL, 9, new Point(152.2, 385), new Size(45, 152));
                        // Legs here start at y 385, the band's lower edge, and are 152 tall
                        // instead of 230.
                        bodyParts.Add(bodyPart);
                        //Leg R
                        bodyPart = CreateBodyPartForTBSA(humanBody, isAnterior, LEGR, 9, new Point(215.2, 385), new Size(45, 152));
                        bodyParts.Add(bodyPart);
                        // Bounding box: x 50.2 to 170.2 is 120 and y 220.5 to 350.5 is 130, which
                        // the adorner below receives.
                        Point[] ArmMaleKidFront = new Point[] { new Point(150.2, 220.5) ,//start
                                                                    new Point(170.2, 250.5),
                                                                    new Point(90.2, 350.5),
                                                                    new Point(50.2, 325.5) //end
                                                                    };
                        //Arm L
                        bodyPart = new PolygonDrawingAdorner(humanBody, ARML, new Point(50.2, 220.5), new Size(120, 130), ArmMaleKidFront);
                        ((bodyPart as DrawingAdorner)).IsAnterior = isAnterior;
                        ((bodyPart as IBurntBodyAreaAdorner)).BurnPercentage = 4.5;
                        bodyParts.Add(bodyPart);

                        // For this arm y runs from 225.5 to 350.5, so its box is 125 tall against
                        // the left arm's 130.
                        Point[] ArmMaleKidFront2 = new Point[] { new Point(250.2, 250.5) ,//start
                                                                    new Point(275.2, 225.5),
                                                                    new Point(370.2, 325.5),
                                                                    new Point(320.2, 350.5) //end
                                                                    };
                        //Arm R
                        bodyPart = new PolygonDrawingAdorner(humanBody, ARMR, new Point(250.2, 225.5), new Size(120, 125), ArmMaleKidFront2);
                        ((bodyPart as DrawingAdorner)).IsAnterior = isAnterior;
                        ((bodyPart as IBurntBodyAreaAdorner)).BurnPercentage = 4.5;
                        bodyParts.Add(bodyPart);
                    }
                    break;
            }


            // Holds 8 parts on the front view and 7 on the back view for each listed body type, or
            // none for any other type.
            return bodyParts;
        }

        /// <summary>
        /// Creates a rectangular part at startLocation with the given size, records which side it
        /// belongs to and the share it gives when chosen. The caller adds it to the list.
        /// </summary>
        private static IAdorner CreateBodyPartForTBSA(Image humanBody, bool isAnterior, HumanBodyPart bodyPart, double burnPercentage, Point startLocation, Size size)
        {
            // Only the polygon parts are built outside this helper; every rectangle goes through
            // here, so side and percentage are set the same way for all of them.
            DrawingAdorner adorner = new DrawingAdorner(humanBody, bodyPart, startLocation, size);
            ((adorner as DrawingAdorner)).IsAnterior = isAnterior;
            ((adorner as IBurntBodyAreaAdorner)).BurnPercentage = burnPercentage;
            return adorner;
        }

        /// <summary>
        /// Steps through an eight-view ring: FrontView, RightTopView, RightView, LeftTopView,
        /// BackView, LeftBottomView, LeftView, RightBottomView, then FrontView again.
        /// RotateImageToRight walks the same ring the other way, so one step each way returns the
        /// start view.
        /// </summary>
        public static HumanBodyView RotateImageToLeft(HumanBodyView currentBodyView)
        {
            // A value not listed below falls back to FrontView.
            HumanBodyView newBodyView = HumanBodyView.FrontView;
            switch(currentBodyView)
            {
                case HumanBodyView.FrontView:
                    newBodyView = HumanBodyView.RightTopView;
                    break;
                case HumanBodyView.BackView:
                    newBodyView = HumanBodyView.LeftBottomView;
                    break;
                // The top and bottom views leave the ring: turning left from either returns
                // FrontView rather than a diagonal view.
                case HumanBodyView.TopView:
                    newBodyView = HumanBodyView.FrontView;
                    break;
                case HumanBodyView.BottomView:
                    newBodyView = HumanBodyView.FrontView;
                    break;
                case HumanBodyView.RightView:
                    newBodyView = HumanBodyView.LeftTopView;
                    break;
                case HumanBodyView.LeftView:
                    newBodyView = HumanBodyView.RightBottomView;
                    break;
                case HumanBodyView.RightTopView:
                    newBodyView = HumanBodyView.RightView;
                    break;
                case HumanBodyView.RightBottomView:
                    newBodyView = HumanBodyView.FrontView;
                    break;
                case HumanBodyView.LeftTopView:
                    newBodyView = HumanBodyView.BackView;
                    break;
                case HumanBodyView.LeftBottomView:
                    newBodyView = HumanBodyView.LeftView;
                    break;
            }
            return newBodyView;
        }

        /// <summary>
        /// Inverse of RotateImageToLeft on the eight-view ring. For example, FrontView goes to
        /// RightBottomView, and RotateImageToLeft takes RightBottomView back to FrontView.
        /// </summary>
        public static HumanBodyView RotateImageToRight(HumanBodyView currentBodyView)
        {
            // As in RotateImageToLeft, a view not listed below becomes FrontView.
            HumanBodyView newBodyView = HumanBodyView.FrontView;
            switch (currentBodyView)
            {
                case HumanBodyView.FrontView:
                    newBodyView = HumanBodyView.RightBottomView;
                    break;
                case HumanBodyView.BackView:
                    newBodyView = HumanBodyView.LeftTopView;
                    break;
                // TopView and BottomView again return FrontView, matching the left rotation.
                case HumanBodyView.TopView:
                    newBodyView = HumanBodyView.FrontView;
                    break;
                case HumanBodyView.BottomView:
                    newBodyView = HumanBodyView.FrontView;
                    break;
                case HumanBodyView.RightView:
                    newBodyView = HumanBodyView.RightTopView;
                    break;
                case HumanBodyView.LeftView:
                    newBodyView = HumanBodyView.LeftBottomView;
                    break;
                case HumanBodyView.RightTopView:
                    newBodyView = HumanBodyView.FrontView;
                    break;
                case HumanBodyView.RightBottomView:
                    newBodyView = HumanBodyView.LeftView;
                    break;
                case HumanBodyView.LeftTopView:
                    newBodyView = HumanBodyView.RightView;
                    break;
                case HumanBodyView.LeftBottomView:
                    newBodyView = HumanBodyView.BackView;
                    break;
            }
            return newBodyView;
        }

        /// <summary>
        /// Only FrontView and TopView have their own entries. FrontView goes to BottomView and
        /// TopView back to FrontView, which undoes RotateImageToBottom from FrontView.
        /// </summary>
        public static HumanBodyView RotateImageToTop(HumanBodyView currentBodyView)
        {
            // Every other view, including BottomView itself and every side or diagonal view, ends
            // up at BottomView.
            HumanBodyView newBodyView = HumanBodyView.BottomView;
            switch (currentBodyView)
            {
                case HumanBodyView.FrontView:
                    newBodyView = HumanBodyView.BottomView;
                    break;
                case HumanBodyView.TopView:
                    newBodyView = HumanBodyView.FrontView;
                    break;
            }
            return newBodyView;
        }

        /// <summary>
        /// Mirror of RotateImageToTop. FrontView goes to TopView and BottomView returns to
        /// FrontView, so a top step followed by a bottom step brings FrontView back.
        /// </summary>
        public static HumanBodyView RotateImageToBottom(HumanBodyView currentBodyView)
        {
            // Any view not listed, including TopView itself, yields TopView.
            HumanBodyView newBodyView = HumanBodyView.TopView;
            switch (currentBodyView)
            {
                case HumanBodyView.FrontView:
                    newBodyView = HumanBodyView.TopView;
                    break;
                case HumanBodyView.BottomView:
                    newBodyView = HumanBodyView.FrontView;
                    break;
            }
            return newBodyView;
        }
    }
}
