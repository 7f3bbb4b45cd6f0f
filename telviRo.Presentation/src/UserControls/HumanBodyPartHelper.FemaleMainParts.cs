/*
 * Builds the main body-part adorners over a human body image and collects them for the caller. It
 * calls the partial class's shared CreateMainBodyPart helper once per region. Each call passes a
 * HumanBodyPart value, the HumanBodyView list the region belongs to, a Point, a Size and a flag,
 * and each returned Adorner is appended to a caller-owned list. The method keeps no state of its
 * own: its only effect is on that list, which grows by one entry per call, in source order.
 */
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Documents;
using telviRo.Application.ViewModels;
using System.Windows;

namespace telviRo.Presentation.UserControls
{
    public static partial class HumanBodyPartHelper
    {
        /// <summary>
        /// Makes 58 CreateMainBodyPart calls and performs 58 Adds, so the list grows by exactly 58
        /// entries. The list is never cleared, and calling this twice on the same list appends a
        /// second full set. A null list throws NullReferenceException at the first Add, after the
        /// first adorner has already been created. The humanBody image is passed unchanged to every
        /// call.
        /// </summary>
        private static void CreateMainBodyPartForFemale(Image humanBody, List<Adorner> mainBodyPartAdorners)
        {
            // Head gets two entries with the same point but different heights. The Front one is 11
            // high and ends at 69.5 + 11 = 80.5, where the ear entry starts. The Back one is 57
            // high and ends at 126.5.
            Adorner adorner = CreateMainBodyPart(humanBody, HumanBodyPart.FemaleHead, new List<HumanBodyView>{
                HumanBodyView.Front}, new Point(184.2, 69.5), new Size(45, 11), false);//rect
            mainBodyPartAdorners.Add(adorner);
            // The variable adorner is reused for every call. Each value is added to the list
            // before the next call overwrites it, so moving an Add below a later assignment would
            // drop that region.
            adorner = CreateMainBodyPart(humanBody, HumanBodyPart.FemaleHead, new List<HumanBodyView>{
                HumanBodyView.Back}, new Point(184.2, 69.5), new Size(45, 57), false);//rect
            mainBodyPartAdorners.Add(adorner);
            // The neck starts at y 95.5, which equals the ear's 80.5 + 15. It spans 95.5 to 126.5,
            // half a unit past the stomach's start at 126.
            adorner = CreateMainBodyPart(humanBody, HumanBodyPart.FemaleNeck, new List<HumanBodyView>{
                HumanBodyView.Front}, new Point(184.2, 95.5), new Size(45, 31), false);//rect
            mainBodyPartAdorners.Add(adorner);
            // The chest ends at y 159 + 55 = 214, which is the hip's start. It spans x 162.2 to
            // 162.2 + 94 = 256.2, the same x values where the right and left arms meet it.
            adorner = CreateMainBodyPart(humanBody, HumanBodyPart.FemaleChest, new List<HumanBodyView>{
                HumanBodyView.Front}, new Point(162.2, 159), new Size(94, 55), false);//rect
            mainBodyPartAdorners.Add(adorner);
            // Hip is one of the entries passed true, matching the trailing polygon marker; rect
            // entries pass false. Its y range, 214 to 214 + 70 = 284, ends exactly where the
            // crotch begins.
            adorner = CreateMainBodyPart(humanBody, HumanBodyPart.FemaleHip, new List<HumanBodyView>{
                HumanBodyView.Front}, new Point(163.2, 214), new Size(90, 70), true);//polygon
            mainBodyPartAdorners.Add(adorner);
            // The crotch spans x 156.2 to 256.2, wider than the hip's 163.2 to 253.2.
            adorner = CreateMainBodyPart(humanBody, HumanBodyPart.FemaleCrotch, new List<HumanBodyView>{
                HumanBodyView.Front}, new Point(156.2, 284), new Size(100, 52), false);//rect
            mainBodyPartAdorners.Add(adorner);
            // Stomach is the only entry listing two views, Front and Back, so a single adorner
            // carries both. Every other entry names exactly one view.
            adorner = CreateMainBodyPart(humanBody, HumanBodyPart.FemaleStomach, new List<HumanBodyView>{
                HumanBodyView.Front, HumanBodyView.Back}, new Point(189.2, 126), new Size(37, 22), false);//rect
            mainBodyPartAdorners.Add(adorner);
            // Top-of-foot boxes are 18 by 8 and end at y 520.11 + 8 = 528.11. The
            // FemaleLeftFeetBottom and FemaleRightFeetBottom entries start at that same y value,
            // with the same x.
            adorner = CreateMainBodyPart(humanBody, HumanBodyPart.FemaleLeftFeetTop, new List<HumanBodyView>{
                HumanBodyView.Front}, new Point(218.2, 520.11), new Size(18, 8), false);//rect
            mainBodyPartAdorners.Add(adorner);
            adorner = CreateMainBodyPart(humanBody, HumanBodyPart.FemaleRightFeetTop, new List<HumanBodyView>{
                HumanBodyView.Front}, new Point(177.2, 520.11), new Size(18, 8), false);//rect
            mainBodyPartAdorners.Add(adorner);
            // The arms sit at x 127.2 and 256.2 with width 35. 127.2 + 35 = 162.2 is the chest's
            // left x, and 256.2 is the chest's right x, so each arm abuts the chest's box.
            adorner = CreateMainBodyPart(humanBody, HumanBodyPart.FemaleLeftArm, new List<HumanBodyView>{
                HumanBodyView.Front}, new Point(256.2, 159.5), new Size(35, 85), false);//rect
            mainBodyPartAdorners.Add(adorner);
            adorner = CreateMainBodyPart(humanBody, HumanBodyPart.FemaleRightArm, new List<HumanBodyView>{
                HumanBodyView.Front}, new Point(127.2, 159.5), new Size(35, 85), false);//rect
            mainBodyPartAdorners.Add(adorner);
            // Scapula boxes are 22 by 22 at x 90.2 and 305.2 on y 305.11, far outside the chest's
            // x range. Changing one side's x without the other breaks the mirrored pair.
            adorner = CreateMainBodyPart(humanBody, HumanBodyPart.FemaleLeftScapula, new List<HumanBodyView>{
                HumanBodyView.Front}, new Point(305.2, 305.11), new Size(22, 22), false);//rect
            mainBodyPartAdorners.Add(adorner);
            adorner = CreateMainBodyPart(humanBody, HumanBodyPart.FemaleRightScapula, new List<HumanBodyView>{
                HumanBodyView.Front}, new Point(90.2, 305.11), new Size(22, 22), false);//rect
            mainBodyPartAdorners.Add(adorner);
            // Buttock boxes are 33 by 33 and end at y 410.11 + 33 = 443.11, the y value where the
            // thigh boxes begin, with matching x values of 165.2 and 215.2.
            adorner = CreateMainBodyPart(humanBody, HumanBodyPart.FemaleLeftButtock, new List<HumanBodyView>{
                HumanBodyView.Front}, new Point(215.2, 410.11), new Size(33, 33), false);//rect
            mainBodyPartAdorners.Add(adorner);
            adorner = CreateMainBodyPart(humanBody, HumanBodyPart.FemaleRightButtock, new List<HumanBodyView>{
                HumanBodyView.Front}, new Point(165.2, 410.11), new Size(33, 33), false);//rect
            mainBodyPartAdorners.Add(adorner);
            // Thighs keep the buttocks' x values but are 42 wide, so the right thigh spans 165.2
            // to 207.2 and the left spans 215.2 to 257.2.
            adorner = CreateMainBodyPart(humanBody, HumanBodyPart.FemaleLeftThigh, new List<HumanBodyView>{
                HumanBodyView.Front}, new Point(215.2, 443.11), new Size(42, 75), false);//rect
            mainBodyPartAdorners.Add(adorner);
            adorner = CreateMainBodyPart(humanBody, HumanBodyPart.FemaleRightThigh, new List<HumanBodyView>{
                HumanBodyView.Front}, new Point(165.2, 443.11), new Size(42, 75), false);//rect
            mainBodyPartAdorners.Add(adorner);
            // The upper-back pair spans y 336.11 to 420.11. This range overlaps the buttock
            // entries' y range at x values that overlap theirs.
            adorner = CreateMainBodyPart(humanBody, HumanBodyPart.FemaleLeftUpperBack, new List<HumanBodyView>{
                HumanBodyView.Front}, new Point(212.2, 336.11), new Size(45, 84), false);//rect
            mainBodyPartAdorners.Add(adorner);
            adorner = CreateMainBodyPart(humanBody, HumanBodyPart.FemaleRightUpperBack, new List<HumanBodyView>{
                HumanBodyView.Front}, new Point(156.2, 336.11), new Size(45, 84), false);//rect
            mainBodyPartAdorners.Add(adorner);
            // Foot-bottom boxes are 20 by 8 at y 297.11. This y range falls inside the scapula
            // boxes' 305.11 range only partly: 297.11 + 8 = 305.11 ends where the scapulae start.
            adorner = CreateMainBodyPart(humanBody, HumanBodyPart.FemaleLeftFootBottom, new List<HumanBodyView>{
                HumanBodyView.Front}, new Point(295.2, 297.11), new Size(20, 8), false);//rect
            mainBodyPartAdorners.Add(adorner);
            adorner = CreateMainBodyPart(humanBody, HumanBodyPart.FemaleRightFootBottom, new List<HumanBodyView>{
                HumanBodyView.Front}, new Point(98.2, 297.11), new Size(20, 8), false);//rect
            mainBodyPartAdorners.Add(adorner);
            // Flank boxes are 23 by 68 at x 110.2 and 275.2. They span y 240.11 to 308.11.
            adorner = CreateMainBodyPart(humanBody, HumanBodyPart.FemaleLeftFlank, new List<HumanBodyView>{
                HumanBodyView.Front}, new Point(275.2, 240.11), new Size(23, 68), false);//rect
            mainBodyPartAdorners.Add(adorner);
            adorner = CreateMainBodyPart(humanBody, HumanBodyPart.FemaleRightFlank, new List<HumanBodyView>{
                HumanBodyView.Front}, new Point(110.2, 240.11), new Size(23, 68), false);//rect
            mainBodyPartAdorners.Add(adorner);
            // These 22 by 22 boxes start at y 528.11, directly below the 8-high top-of-foot boxes,
            // with the same x values of 177.2 and 218.2.
            adorner = CreateMainBodyPart(humanBody, HumanBodyPart.FemaleLeftFeetBottom, new List<HumanBodyView>{
                HumanBodyView.Front}, new Point(218.2, 528.11), new Size(22, 22), false);//rect
            mainBodyPartAdorners.Add(adorner);
            adorner = CreateMainBodyPart(humanBody, HumanBodyPart.FemaleRightFeetBottom, new List<HumanBodyView>{
                HumanBodyView.Front}, new Point(177.2, 528.11), new Size(22, 22), false);//rect
            mainBodyPartAdorners.Add(adorner);
            // The ear entry is passed true, like the hip. It spans the head's full 45 width from y
            // 80.5 to 95.5, filling the gap between the front head box and the neck.
            adorner = CreateMainBodyPart(humanBody, HumanBodyPart.FemaleLeftEar, new List<HumanBodyView>{
                HumanBodyView.Front}, new Point(184.2, 80.5), new Size(45, 15), true);//polygon
            mainBodyPartAdorners.Add(adorner);
            // Five 8 by 8 markers per side. The left markers sit between x 75.2 and 98.2, and the
            // right markers sit between x 310.2 and 333.2, at the same y values. These entries
            // carry no rect or polygon marker but pass false like the rect entries.
            adorner = CreateMainBodyPart(humanBody, HumanBodyPart.FemaleLeftShoulder1, new List<HumanBodyView>{
                HumanBodyView.Front}, new Point(76.2, 338.11), new Size(8, 8), false);
            mainBodyPartAdorners.Add(adorner);
            adorner = CreateMainBodyPart(humanBody, HumanBodyPart.FemaleLeftShoulder2, new List<HumanBodyView>{
                HumanBodyView.Front}, new Point(82.2, 342.11), new Size(8, 8), false);
            mainBodyPartAdorners.Add(adorner);
            adorner = CreateMainBodyPart(humanBody, HumanBodyPart.FemaleLeftShoulder3, new List<HumanBodyView>{
                HumanBodyView.Front}, new Point(90.2, 340.11), new Size(8, 8), false);
            mainBodyPartAdorners.Add(adorner);
            adorner = CreateMainBodyPart(humanBody, HumanBodyPart.FemaleLeftShoulder4, new List<HumanBodyView>{
                HumanBodyView.Front}, new Point(98.2, 337.11), new Size(8, 8), false);
            mainBodyPartAdorners.Add(adorner);
            adorner = CreateMainBodyPart(humanBody, HumanBodyPart.FemaleLeftShoulder5, new List<HumanBodyView>{
                HumanBodyView.Front}, new Point(75.2, 317.11), new Size(8, 8), false);
            mainBodyPartAdorners.Add(adorner);
            // The right markers mirror the left ones. For example, Shoulder1 is at x 76.2 on the
            // left and 331.2 on the right, both at y 338.11, and Shoulder5 is at 75.2 and 333.2,
            // both at y 317.11.
            adorner = CreateMainBodyPart(humanBody, HumanBodyPart.FemaleRightShoulder1, new List<HumanBodyView>{
                HumanBodyView.Front}, new Point(331.2, 338.11), new Size(8, 8), false);
            mainBodyPartAdorners.Add(adorner);
            adorner = CreateMainBodyPart(humanBody, HumanBodyPart.FemaleRightShoulder2, new List<HumanBodyView>{
                HumanBodyView.Front}, new Point(326.2, 342.11), new Size(8, 8), false);
            mainBodyPartAdorners.Add(adorner);
            adorner = CreateMainBodyPart(humanBody, HumanBodyPart.FemaleRightShoulder3, new List<HumanBodyView>{
                HumanBodyView.Front}, new Point(317.2, 340.11), new Size(8, 8), false);
            mainBodyPartAdorners.Add(adorner);
            adorner = CreateMainBodyPart(humanBody, HumanBodyPart.FemaleRightShoulder4, new List<HumanBodyView>{
                HumanBodyView.Front}, new Point(310.2, 337.11), new Size(8, 8), false);
            mainBodyPartAdorners.Add(adorner);
            adorner = CreateMainBodyPart(humanBody, HumanBodyPart.FemaleRightShoulder5, new List<HumanBodyView>{
                HumanBodyView.Front}, new Point(333.2, 317.11), new Size(8, 8), false);
            mainBodyPartAdorners.Add(adorner);

            // Ten 5 by 5 markers near y 561. On the left side the number falls from 5 at x 170.2
            // to 1 at x 190.2, so the lower numbers lie nearer the centre.
            adorner = CreateMainBodyPart(humanBody, HumanBodyPart.FemaleLeftRibAnterior5, new List<HumanBodyView>{
                HumanBodyView.Front}, new Point(170.2, 560.11), new Size(5, 5), false);
            mainBodyPartAdorners.Add(adorner);
            adorner = CreateMainBodyPart(humanBody, HumanBodyPart.FemaleLeftRibAnterior4, new List<HumanBodyView>{
                HumanBodyView.Front}, new Point(174.2, 561.11), new Size(5, 5), false);
            mainBodyPartAdorners.Add(adorner);
            adorner = CreateMainBodyPart(humanBody, HumanBodyPart.FemaleLeftRibAnterior3, new List<HumanBodyView>{
                HumanBodyView.Front}, new Point(178.2, 561.11), new Size(5, 5), false);
            mainBodyPartAdorners.Add(adorner);
            adorner = CreateMainBodyPart(humanBody, HumanBodyPart.FemaleLeftRibAnterior2, new List<HumanBodyView>{
                HumanBodyView.Front}, new Point(183.2, 562.11), new Size(5, 5), false);
            mainBodyPartAdorners.Add(adorner);
            adorner = CreateMainBodyPart(humanBody, HumanBodyPart.FemaleLeftRibAnterior1, new List<HumanBodyView>{
                HumanBodyView.Front}, new Point(190.2, 561.11), new Size(5, 5), false);
            mainBodyPartAdorners.Add(adorner);
            // The right side mirrors the left. 1 is nearest the centre at x 218.2 and 5 is
            // outermost at x 238.2. This leaves a gap from 190.2 + 5 = 195.2 to 218.2 between the
            // two inner markers.
            adorner = CreateMainBodyPart(humanBody, HumanBodyPart.FemaleRightRibAnterior5, new List<HumanBodyView>{
                HumanBodyView.Front}, new Point(238.2, 560.11), new Size(5, 5), false);
            mainBodyPartAdorners.Add(adorner);
            adorner = CreateMainBodyPart(humanBody, HumanBodyPart.FemaleRightRibAnterior4, new List<HumanBodyView>{
                HumanBodyView.Front}, new Point(234.2, 561.11), new Size(5, 5), false);
            mainBodyPartAdorners.Add(adorner);
            adorner = CreateMainBodyPart(humanBody, HumanBodyPart.FemaleRightRibAnterior3, new List<HumanBodyView>{
                HumanBodyView.Front}, new Point(230.2, 561.11), new Size(5, 5), false);
            mainBodyPartAdorners.Add(adorner);
            adorner = CreateMainBodyPart(humanBody, HumanBodyPart.FemaleRightRibAnterior2, new List<HumanBodyView>{
                HumanBodyView.Front}, new Point(224.2, 561.11), new Size(5, 5), false);
            mainBodyPartAdorners.Add(adorner);
            adorner = CreateMainBodyPart(humanBody, HumanBodyPart.FemaleRightRibAnterior1, new List<HumanBodyView>{
                HumanBodyView.Front}, new Point(218.2, 561.11), new Size(5, 5), false);
            mainBodyPartAdorners.Add(adorner);
            // The lower-back boxes are 30 by 38 at y 159.11. They use x values of 127.2 and 256.2,
            // the same as the right-arm and left-arm boxes, so each overlaps the top of an arm
            // box.
            adorner = CreateMainBodyPart(humanBody, HumanBodyPart.FemaleLeftLowerBack, new List<HumanBodyView>{
                HumanBodyView.Front}, new Point(127.2, 159.11), new Size(30, 38), false);//rect
            mainBodyPartAdorners.Add(adorner);
            adorner = CreateMainBodyPart(humanBody, HumanBodyPart.FemaleRightLowerBack, new List<HumanBodyView>{
                HumanBodyView.Front}, new Point(256.2, 159.11), new Size(30, 38), false);//rect
            mainBodyPartAdorners.Add(adorner);
            // The entries from here on use Male-prefixed HumanBodyPart values with the Back and
            // Side views. They are added to the same list as the entries above. Both of the first
            // two are passed true, matching their polygon markers.
            adorner = CreateMainBodyPart(humanBody, HumanBodyPart.MaleChest, new List<HumanBodyView>{
                HumanBodyView.Back}, new Point(160, 152), new Size(96, 126), true);//polygon
            mainBodyPartAdorners.Add(adorner);
            // This box spans y 120.11 to 315.11, which contains the whole 152 to 278 range of the
            // preceding chest entry. The two also overlap in x, 162.2 to 258.2 against 160 to 256.
            adorner = CreateMainBodyPart(humanBody, HumanBodyPart.MaleBackThorax, new List<HumanBodyView>{
                HumanBodyView.Back}, new Point(162.2, 120.11), new Size(96, 195), true);//polygon
            mainBodyPartAdorners.Add(adorner);
            // Back-view scapulae are 22 by 22 at x 120.2 and 275.2, both at y 235.11.
            adorner = CreateMainBodyPart(humanBody, HumanBodyPart.MaleLeftScapula, new List<HumanBodyView>{
                HumanBodyView.Back}, new Point(120.2, 235.11), new Size(22, 22), false);//rect
            mainBodyPartAdorners.Add(adorner);
            adorner = CreateMainBodyPart(humanBody, HumanBodyPart.MaleRightScapula, new List<HumanBodyView>{
                HumanBodyView.Back}, new Point(275.2, 235.11), new Size(22, 22), false);//rect
            mainBodyPartAdorners.Add(adorner);
            // The upper-back boxes are 48 by 48. The left one ends at x 156.2 + 48 = 204.2,
            // leaving a 6-unit gap to the right one at 210.2.
            adorner = CreateMainBodyPart(humanBody, HumanBodyPart.MaleLeftUpperBack, new List<HumanBodyView>{
                HumanBodyView.Back}, new Point(156.2, 287.11), new Size(48, 48), false);//rect
            mainBodyPartAdorners.Add(adorner);
            adorner = CreateMainBodyPart(humanBody, HumanBodyPart.MaleRightUpperBack, new List<HumanBodyView>{
                HumanBodyView.Back}, new Point(210.2, 287.11), new Size(48, 48), false);//rect
            mainBodyPartAdorners.Add(adorner);
            // Back-view foot-bottom boxes are 27 by 27 at y 300.11, with no shape marker. They
            // pass false like the rect entries.
            adorner = CreateMainBodyPart(humanBody, HumanBodyPart.MaleLeftFootBottom, new List<HumanBodyView>{
                HumanBodyView.Back}, new Point(295.2, 300.11), new Size(27, 27), false);
            mainBodyPartAdorners.Add(adorner);
            adorner = CreateMainBodyPart(humanBody, HumanBodyPart.MaleRightFootBottom, new List<HumanBodyView>{
                HumanBodyView.Back}, new Point(90.2, 300.11), new Size(27, 27), false);
            mainBodyPartAdorners.Add(adorner);
            // These are the only entries for the Side view, each 87 by 210 starting at y 203.11.
            // The right one spans x 95.2 to 182.2.
            adorner = CreateMainBodyPart(humanBody, HumanBodyPart.MaleRightShoulder, new List<HumanBodyView>{
                HumanBodyView.Side}, new Point(95.2, 203.11), new Size(87, 210), false);//rect
            mainBodyPartAdorners.Add(adorner);
            // The left side-view box starts at x 225.2, so 43 units separate it from the right
            // box's end at 182.2.
            adorner = CreateMainBodyPart(humanBody, HumanBodyPart.MaleLeftShoulder, new List<HumanBodyView>{
                HumanBodyView.Side}, new Point(225.2, 203.11), new Size(87, 210), false);//rect
            mainBodyPartAdorners.Add(adorner);
        }
    }
}
