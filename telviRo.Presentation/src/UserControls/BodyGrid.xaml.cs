/*
 * Fills a caller-supplied list with the 59 Adorner objects of the Boy figure. Each object comes
 * from one CreateMainBodyPart call that takes the target Image, a HumanBodyPart value, a list
 * holding one HumanBodyView, a Point, a Size and a flag. Each result is appended straight away
 * with Add. Control runs top to bottom with no branching, so the list order is exactly the call
 * order. The method keeps no state of its own; the only shared data are the caller's Image and
 * list.
 */
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Documents;
using telviRo.Application.ViewModels;
using System.Windows;
using Microsoft.Win32;
using telviRo.Application;
using System.Windows.Controls.Primitives;

namespace telviRo.Presentation.UserControls
{
	public static partial class HumanBodyPartHelper
	{

		/// <summary>
		/// The list is only appended to and never cleared, so calling this twice with the same list
		/// leaves two adorners for every part. A null list throws a NullReferenceException at the
		/// first Add, after the first CreateMainBodyPart call has already run. Every coordinate is
		/// a literal, so moving a region means editing its Point or Size here. Of the 59 calls, 47
		/// pass HumanBodyView.Front, 10 pass Back and 2 pass Back_scaled1_3. The last argument is
		/// true in exactly four calls.
		/// </summary>
		private static void CreateMainBodyPartForBoy(Image humanBody, List<Adorner> mainBodyPartAdorners)
		{
			// The y of 56.5 plus the height of 24.61 gives 81.11, which is the y passed for
			// Boy_V_5 further down. Its 81.11 plus height 15 gives 96.11, the y of Boy_Head_C_1.
			// Together the three Front regions form one unbroken vertical strip at x 173.2 and
			// width 66.
			Adorner boy_body = CreateMainBodyPart(humanBody, HumanBodyPart.Boy_Body, new List<HumanBodyView>() {HumanBodyView.Front},
												new Point(173.2, 56.5), new Size(66, 24.61), false);
			mainBodyPartAdorners.Add(boy_body);
			// The variable is reused for a second Boy_Body adorner. It has the same Point but
			// HumanBodyView.Back and a height of 70 instead of 24.61, so one enum value maps to
			// two regions. Both adorners end up in the list.
			boy_body = CreateMainBodyPart(humanBody, HumanBodyPart.Boy_Body, new List<HumanBodyView>() { HumanBodyView.Back },
												new Point(173.2, 56.5), new Size(66, 70), false);
			mainBodyPartAdorners.Add(boy_body);

			// The Front Boy_Body region (y 56.5 to 81.11) and Boy_V_5 (81.11 to 96.11) sit
			// directly above this one, which spans y 96.11 to 121.11.
			Adorner boy_head_c_1 = CreateMainBodyPart(humanBody, HumanBodyPart.Boy_Head_C_1, new List<HumanBodyView>() { HumanBodyView.Front },
												new Point(173.2, 96.11), new Size(66, 25), false);
			mainBodyPartAdorners.Add(boy_head_c_1);

			// Boy_V_1, V_2 and V_3 stack downward. V_1 spans y 160.5 to 209.5, V_2 starts at 210.5
			// and ends at 280.5, and V_3 starts at 282. Their x origins and widths differ slightly
			// (162.2/93, 163.2/90, 158.2/94).
			Adorner boy_v_1 = CreateMainBodyPart(humanBody, HumanBodyPart.Boy_V_1, new List<HumanBodyView>() { HumanBodyView.Front },
												new Point(162.2, 160.5), new Size(93, 49), false);
			mainBodyPartAdorners.Add(boy_v_1);

			// Boy_V_2 is the first of the four calls whose final argument is true. The others are
			// Boy_V_5, Boy_V_4 and Boy_V_6.
			Adorner boy_v_2 = CreateMainBodyPart(humanBody, HumanBodyPart.Boy_V_2, new List<HumanBodyView>() { HumanBodyView.Front },
												new Point(163.2, 210.5), new Size(90, 70), true);
			mainBodyPartAdorners.Add(boy_v_2);

			Adorner boy_v_3 = CreateMainBodyPart(humanBody, HumanBodyPart.Boy_V_3, new List<HumanBodyView>() { HumanBodyView.Front },
												new Point(158.2, 282), new Size(94, 50), false);
			mainBodyPartAdorners.Add(boy_v_3);

			// Boy_Shoulder_J_5 is created twice. This call is for Front; the next one uses Back,
			// is shifted by (+2, -2) and has the same 37 by 28 size.
			Adorner boy_shoulder_j_5 = CreateMainBodyPart(humanBody, HumanBodyPart.Boy_Shoulder_J_5, new List<HumanBodyView>() { HumanBodyView.Front },
												new Point(188.5, 127), new Size(37, 28), false);
			mainBodyPartAdorners.Add(boy_shoulder_j_5);

            // This call uses HumanBodyView.Back, so the same HumanBodyPart value appears in the
            // list under both views.
            Adorner boy_shoulder_j_5_back = CreateMainBodyPart(humanBody, HumanBodyPart.Boy_Shoulder_J_5, new List<HumanBodyView>() { HumanBodyView.Back },
                                                new Point(190.5, 125), new Size(37, 28), false);
            mainBodyPartAdorners.Add(boy_shoulder_j_5_back);

			// Boy_R_13 and Boy_R_14 share y 520.11 and an 8-unit height, so both end at 528.11.
			// That is exactly the y of the Boy_J_3 and Boy_J_2 regions created later.
			Adorner boy_r_13 = CreateMainBodyPart(humanBody, HumanBodyPart.Boy_R_13, new List<HumanBodyView>() { HumanBodyView.Front },
												new Point(220.2, 520.11), new Size(21, 8), false);
			mainBodyPartAdorners.Add(boy_r_13);

			Adorner boy_r_14 = CreateMainBodyPart(humanBody, HumanBodyPart.Boy_R_14, new List<HumanBodyView>() { HumanBodyView.Front },
												new Point(170.2, 520.11), new Size(21, 8), false);
			mainBodyPartAdorners.Add(boy_r_14);

			// Boy_R_8 and Boy_R_1 are a mirrored pair of 30 by 87 regions. Their centres are at x
			// 271.2 and 142.2, with a midpoint of 206.7. This is close to the centre of the
			// Boy_Body region (173.2 + 66/2 = 206.2), which most left/right pairs here straddle.
			Adorner boy_r_8 = CreateMainBodyPart(humanBody, HumanBodyPart.Boy_R_8, new List<HumanBodyView>() { HumanBodyView.Front },
												new Point(256.2, 160.5), new Size(30, 87), false);
			mainBodyPartAdorners.Add(boy_r_8);

			Adorner boy_r_1 = CreateMainBodyPart(humanBody, HumanBodyPart.Boy_R_1, new List<HumanBodyView>() { HumanBodyView.Front },
												new Point(127.2, 160.5), new Size(30, 87), false);
			mainBodyPartAdorners.Add(boy_r_1);

			// Boy_J_17 and Boy_J_1 are 30 by 30 regions far out on either side, centred at x 340.2
			// and 70.2 (midpoint 205.2).
			Adorner boy_j_17 = CreateMainBodyPart(humanBody, HumanBodyPart.Boy_J_17, new List<HumanBodyView>() {HumanBodyView.Front },
												new Point(325.2, 290.11 ), new Size(30, 30), false);
			mainBodyPartAdorners.Add(boy_j_17);

			Adorner boy_j_1 = CreateMainBodyPart(humanBody, HumanBodyPart.Boy_J_1, new List<HumanBodyView>() {HumanBodyView.Front },
												new Point(55.2, 290.11 ), new Size(30, 30), false);
			mainBodyPartAdorners.Add(boy_j_1);

			// The J pairs form a vertical chain. J_8/J_9 span y 332.11 to 400.11, J_6/J_7 span
			// 400.11 to 433.11, and J_10/J_11 span 433.11 to 520.11, where R_13/R_14 begin.
			// Changing one height breaks the shared edge with the next pair.
			Adorner boy_j_7 = CreateMainBodyPart(humanBody, HumanBodyPart.Boy_J_7, new List<HumanBodyView>() { HumanBodyView.Front },
												new Point(216.2, 400.11), new Size(33, 33), false);
			mainBodyPartAdorners.Add(boy_j_7);

			Adorner boy_j_6 = CreateMainBodyPart(humanBody, HumanBodyPart.Boy_J_6, new List<HumanBodyView>() { HumanBodyView.Front },
												new Point(162.2, 400.11), new Size(33, 33), false);
			mainBodyPartAdorners.Add(boy_j_6);

			Adorner boy_j_11 = CreateMainBodyPart(humanBody, HumanBodyPart.Boy_J_11, new List<HumanBodyView>() { HumanBodyView.Front },
												new Point(216.2, 433.11), new Size(38, 87), false);
			mainBodyPartAdorners.Add(boy_j_11);

			Adorner boy_j_10 = CreateMainBodyPart(humanBody, HumanBodyPart.Boy_J_10, new List<HumanBodyView>() { HumanBodyView.Front }
											, new Point(162.2, 433.11), new Size(38, 87), false);
			mainBodyPartAdorners.Add(boy_j_10);

			Adorner boy_j_9 = CreateMainBodyPart(humanBody, HumanBodyPart.Boy_J_9, new List<HumanBodyView>() { HumanBodyView.Front },
												new Point(213.2, 332.11), new Size(42, 68), false);
			mainBodyPartAdorners.Add(boy_j_9);

			Adorner boy_j_8 = CreateMainBodyPart(humanBody, HumanBodyPart.Boy_J_8, new List<HumanBodyView>() { HumanBodyView.Front },
												new Point(157.2, 332.11), new Size(42, 68), false);
			mainBodyPartAdorners.Add(boy_j_8);

			// Boy_J_13 and Boy_J_12 are small 20 by 8 regions near the outer J_17 and J_1 squares.
			// J_13 at x 315.2 lies just left of J_17's 325.2.
			Adorner boy_j_13 = CreateMainBodyPart(humanBody, HumanBodyPart.Boy_J_13, new List<HumanBodyView>() { HumanBodyView.Front },
												new Point(315.2, 285.11), new Size(20, 8), false);
			mainBodyPartAdorners.Add(boy_j_13);

			Adorner boy_j_12 = CreateMainBodyPart(humanBody, HumanBodyPart.Boy_J_12, new List<HumanBodyView>() { HumanBodyView.Front },
												new Point(72.2, 285.11), new Size(20, 8), false);
			mainBodyPartAdorners.Add(boy_j_12);

			Adorner boy_r_5 = CreateMainBodyPart(humanBody, HumanBodyPart.Boy_R_5, new List<HumanBodyView>() { HumanBodyView.Front },
												new Point(285.2, 225.11 ), new Size(42, 64), false);
			mainBodyPartAdorners.Add(boy_r_5);

			Adorner boy_r_6 = CreateMainBodyPart(humanBody, HumanBodyPart.Boy_R_6, new List<HumanBodyView>() { HumanBodyView.Front },
												new Point(85.2, 225.11), new Size(42, 64), false);
			mainBodyPartAdorners.Add(boy_r_6);

			Adorner boy_j_3 = CreateMainBodyPart(humanBody, HumanBodyPart.Boy_J_3, new List<HumanBodyView>() { HumanBodyView.Front },
												new Point(218.2, 528.11 ), new Size(27, 22), false);
			mainBodyPartAdorners.Add(boy_j_3);

			Adorner boy_j_2 = CreateMainBodyPart(humanBody, HumanBodyPart.Boy_J_2, new List<HumanBodyView>() { HumanBodyView.Front },
												new Point(163.2, 528.11), new Size(27, 22), false);
			mainBodyPartAdorners.Add(boy_j_2);

			// Boy_V_5 fills the 15-unit band between the Front Boy_Body region and Boy_Head_C_1,
			// and takes the true flag.
			Adorner boy_v_5 = CreateMainBodyPart(humanBody, HumanBodyPart.Boy_V_5, new List<HumanBodyView>() { HumanBodyView.Front },
												new Point(173.2, 81.11), new Size(66, 15), true);
			mainBodyPartAdorners.Add(boy_v_5);

			// The Boy_Head_J_* and Boy_Head_C_1_T* regions are all 8 by 8. Four of them sit around
			// x 39 to 76 and the other four around x 342 to 376, near the J_1 and J_17 squares.
			Adorner boy_head_j_7 = CreateMainBodyPart(humanBody, HumanBodyPart.Boy_Head_J_7, new List<HumanBodyView>() { HumanBodyView.Front },
												new Point(42.2, 326.11 ), new Size(8, 8), false);
			mainBodyPartAdorners.Add(boy_head_j_7);

			Adorner boy_head_j_6 = CreateMainBodyPart(humanBody, HumanBodyPart.Boy_Head_J_6, new List<HumanBodyView>() { HumanBodyView.Front },
												new Point(48.2, 332.11 ), new Size(8, 8), false);
			mainBodyPartAdorners.Add(boy_head_j_6);

			Adorner boy_head_j_5 = CreateMainBodyPart(humanBody, HumanBodyPart.Boy_Head_J_5, new List<HumanBodyView>() { HumanBodyView.Front },
												new Point(57.2, 332.11 ), new Size(8, 8), false);
			mainBodyPartAdorners.Add(boy_head_j_5);

			Adorner boy_head_j_4 = CreateMainBodyPart(humanBody, HumanBodyPart.Boy_Head_J_4, new List<HumanBodyView>() { HumanBodyView.Front },
												new Point(68.2, 328.11 ), new Size(8, 8), false);
			mainBodyPartAdorners.Add(boy_head_j_4);

			Adorner boy_head_c_1_t = CreateMainBodyPart(humanBody, HumanBodyPart.Boy_Head_C_1_T, new List<HumanBodyView>() { HumanBodyView.Front },
												new Point(39.2, 300.11), new Size(8, 8), false);
			mainBodyPartAdorners.Add(boy_head_c_1_t);

			Adorner boy_head_j_1 = CreateMainBodyPart(humanBody, HumanBodyPart.Boy_Head_J_1, new List<HumanBodyView>() { HumanBodyView.Front },
												new Point(368.2, 326.11), new Size(8, 8), false);
			mainBodyPartAdorners.Add(boy_head_j_1);

			Adorner boy_head_j_2 = CreateMainBodyPart(humanBody, HumanBodyPart.Boy_Head_J_2, new List<HumanBodyView>() { HumanBodyView.Front },
												new Point(360.2, 334.11), new Size(8, 8), false);
			mainBodyPartAdorners.Add(boy_head_j_2);

			Adorner boy_head_j_3 = CreateMainBodyPart(humanBody, HumanBodyPart.Boy_Head_J_3, new List<HumanBodyView>() { HumanBodyView.Front },
												new Point(352.2, 335.11), new Size(8, 8), false);
			mainBodyPartAdorners.Add(boy_head_j_3);

			Adorner boy_head_j_8 = CreateMainBodyPart(humanBody, HumanBodyPart.Boy_Head_J_8, new List<HumanBodyView>() { HumanBodyView.Front },
												new Point(342.2, 332.11 ), new Size(8, 8), false);
			mainBodyPartAdorners.Add(boy_head_j_8);

			Adorner boy_head_c_1_t_11 = CreateMainBodyPart(humanBody, HumanBodyPart.Boy_Head_C_1_T_11, new List<HumanBodyView>() { HumanBodyView.Front },
												new Point(367.2, 302.11), new Size(8, 8), false);
			mainBodyPartAdorners.Add(boy_head_c_1_t_11);

			// The following ten regions are 5 by 5, in two rows of five near y 557 to 562. One row
			// runs x 157.2 to 176.2 and the other x 230.2 to 250.2. Although their variable names
			// end in _back, every one of these calls passes HumanBodyView.Front.
			Adorner boy_head_c_1_t_8_back = CreateMainBodyPart(humanBody, HumanBodyPart.Boy_Head_C_1_T_8, new List<HumanBodyView>() { HumanBodyView.Front },
												new Point(157.2, 557.11), new Size(5, 5), false);
			mainBodyPartAdorners.Add(boy_head_c_1_t_8_back);

			Adorner boy_head_c_1_t_6_back = CreateMainBodyPart(humanBody, HumanBodyPart.Boy_Head_C_1_T_6, new List<HumanBodyView>() { HumanBodyView.Front },
												new Point(160.2, 559.11), new Size(5, 5), false);
			mainBodyPartAdorners.Add(boy_head_c_1_t_6_back);

			Adorner boy_head_c_1_t_4_back = CreateMainBodyPart(humanBody, HumanBodyPart.Boy_Head_C_1_T_4, new List<HumanBodyView>() { HumanBodyView.Front },
												new Point(165.2, 560.11), new Size(5, 5), false);
			mainBodyPartAdorners.Add(boy_head_c_1_t_4_back);

			Adorner boy_head_c_1_t_2_back = CreateMainBodyPart(humanBody, HumanBodyPart.Boy_Head_C_1_T_2, new List<HumanBodyView>() { HumanBodyView.Front },
												new Point(169.2, 561.11), new Size(5, 5), false);
			mainBodyPartAdorners.Add(boy_head_c_1_t_2_back);

			// Boy_Head_C_1_T_14 is the fifth region of the left row. At y 562.11 it sits one unit
			// below the T_2 region before it.
			Adorner boy_head_c_1_t_14 = CreateMainBodyPart(humanBody, HumanBodyPart.Boy_Head_C_1_T_14, new List<HumanBodyView>() { HumanBodyView.Front },
												new Point(176.2, 562.11), new Size(5, 5), false);
			mainBodyPartAdorners.Add(boy_head_c_1_t_14);

			Adorner boy_head_c_1_t_7_back = CreateMainBodyPart(humanBody, HumanBodyPart.Boy_Head_C_1_T_7, new List<HumanBodyView>() { HumanBodyView.Front },
												new Point(250.2, 557.11), new Size(5, 5), false);
			mainBodyPartAdorners.Add(boy_head_c_1_t_7_back);

			Adorner boy_head_c_1_t_5_back = CreateMainBodyPart(humanBody, HumanBodyPart.Boy_Head_C_1_T_5, new List<HumanBodyView>() { HumanBodyView.Front },
												new Point(247.2, 559.11), new Size(5, 5), false);
			mainBodyPartAdorners.Add(boy_head_c_1_t_5_back);

			Adorner boy_head_c_1_t_3_back = CreateMainBodyPart(humanBody, HumanBodyPart.Boy_Head_C_1_T_3, new List<HumanBodyView>() { HumanBodyView.Front },
												new Point(242.2, 560.11), new Size(5, 5), false);
			mainBodyPartAdorners.Add(boy_head_c_1_t_3_back);

			Adorner boy_head_c_1_t_1_back = CreateMainBodyPart(humanBody, HumanBodyPart.Boy_Head_C_1_T_1, new List<HumanBodyView>() { HumanBodyView.Front },
												new Point(238.2, 561.11), new Size(5, 5), false);
			mainBodyPartAdorners.Add(boy_head_c_1_t_1_back);

			Adorner boy_head_c_1_t_15_back = CreateMainBodyPart(humanBody, HumanBodyPart.Boy_Head_C_1_T_15, new List<HumanBodyView>() { HumanBodyView.Front },
												new Point(230.2, 562.11), new Size(5, 5), false);
			mainBodyPartAdorners.Add(boy_head_c_1_t_15_back);

			// These two regions share x, width and nearly the same y with the Boy_R_1 and Boy_R_8
			// regions. The heights differ, 37 against 87, so each pair overlaps over its upper
			// part.
			Adorner boy_head_c_1_t_10_back = CreateMainBodyPart(humanBody, HumanBodyPart.Boy_Head_C_1_T_10, new List<HumanBodyView>() { HumanBodyView.Front },
												new Point(127.2, 160.11), new Size(30, 37), false);
			mainBodyPartAdorners.Add(boy_head_c_1_t_10_back);

			Adorner boy_head_c_1_t_9_back = CreateMainBodyPart(humanBody, HumanBodyPart.Boy_Head_C_1_T_9, new List<HumanBodyView>() { HumanBodyView.Front },
												new Point(256.2, 160.11), new Size(30, 37), false);
			mainBodyPartAdorners.Add(boy_head_c_1_t_9_back);

			// The Back section starts here and runs to Boy_R_7. Boy_V_4 (x 162, y 156, 97 by 125)
			// and Boy_V_6 (x 162.2, y 120.11, 96 by 190) overlap almost entirely, and both take
			// the true flag.
			Adorner boy_v_4 = CreateMainBodyPart(humanBody, HumanBodyPart.Boy_V_4, new List<HumanBodyView>() { HumanBodyView.Back },
												new Point(162, 156), new Size(97, 125), true);
			mainBodyPartAdorners.Add(boy_v_4);

			Adorner boy_v_6_back = CreateMainBodyPart(humanBody, HumanBodyPart.Boy_V_6, new List<HumanBodyView>() { HumanBodyView.Back },
												new Point(162.2, 120.11), new Size(96, 190), true);
			mainBodyPartAdorners.Add(boy_v_6_back);

			// Boy_R_1_Back and Boy_R_2 are a mirrored 22 by 22 pair at y 230.11, one at x 117.2
			// and the other at x 282.2.
			Adorner boy_r_1_back = CreateMainBodyPart(humanBody, HumanBodyPart.Boy_R_1_Back, new List<HumanBodyView>() { HumanBodyView.Back },
												new Point(117.2, 230.11), new Size(22, 22), false);
			mainBodyPartAdorners.Add(boy_r_1_back);

			Adorner boy_r_2_back = CreateMainBodyPart(humanBody, HumanBodyPart.Boy_R_2, new List<HumanBodyView>() { HumanBodyView.Back },
												new Point(282.2, 230.11), new Size(22, 22), false);
			mainBodyPartAdorners.Add(boy_r_2_back);

			// Boy_R_11 spans x 160.2 to 208.2 and Boy_R_12 starts at 210.2, leaving a 2-unit gap
			// between the two 48 by 48 squares.
			Adorner boy_r_11_back = CreateMainBodyPart(humanBody, HumanBodyPart.Boy_R_11, new List<HumanBodyView>() { HumanBodyView.Back },
												new Point(160.2, 282.11), new Size(48, 48), false);
			mainBodyPartAdorners.Add(boy_r_11_back);

			Adorner boy_r_12_back = CreateMainBodyPart(humanBody, HumanBodyPart.Boy_R_12, new List<HumanBodyView>() { HumanBodyView.Back },
												new Point(210.2, 282.11), new Size(48, 48), false);
			mainBodyPartAdorners.Add(boy_r_12_back);

			Adorner boy_r_9_back = CreateMainBodyPart(humanBody, HumanBodyPart.Boy_R_9, new List<HumanBodyView>() { HumanBodyView.Back },
												new Point(325.2, 288.11), new Size(27, 27), false);
			mainBodyPartAdorners.Add(boy_r_9_back);

			Adorner boy_r_7_back = CreateMainBodyPart(humanBody, HumanBodyPart.Boy_R_7, new List<HumanBodyView>() { HumanBodyView.Back },
												new Point(63.2, 288.11), new Size(27, 27), false);
			mainBodyPartAdorners.Add(boy_r_7_back);

			// The last two calls are the only ones that use HumanBodyView.Back_scaled1_3.
			// Boy_V_2_Back spans x 95.2 to 164.2, and Boy_V_1_Back starts at 240.2 with the same
			// 69 by 165 size.
			Adorner boy_v_2_back = CreateMainBodyPart(humanBody, HumanBodyPart.Boy_V_2_Back, new List<HumanBodyView>() { HumanBodyView.Back_scaled1_3 },
												new Point(95.2, 224.11), new Size(69, 165), false);
			mainBodyPartAdorners.Add(boy_v_2_back);

			// Boy_V_1_Back is the final Add, so it is always the last of the 59 entries this
			// method appends.
			Adorner boy_v_1_back = CreateMainBodyPart(humanBody, HumanBodyPart.Boy_V_1_Back, new List<HumanBodyView>() { HumanBodyView.Back_scaled1_3 },
												new Point(240.2, 224.11), new Size(69, 165), false);
			mainBodyPartAdorners.Add(boy_v_1_back);
		}
	}
}
