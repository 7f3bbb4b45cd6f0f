/*
 * Builds the sub-part adorners laid over a body diagram Image, with one method each for the
 * infant, adult male, boy and female diagrams. Each method calls CreateSubBodyPart once per part,
 * passing the part, a one-entry view list (Anterior or Posterior), a Point and a Size, and appends
 * each result to a list the caller owns. All four add the same 22 parts in the same order and
 * differ only in their numbers, so counted from where a method starts appending, each index names
 * the same part whichever diagram is used. Read as top-left corner and size, the numbers form an
 * anterior 2 by 2 grid, an ear band split in halves, and a posterior grid of three columns and
 * four rows, with larger regions (chest, both ears, back) laid over those cells. No method clears
 * the list, so a second call appends 22 more entries, and a null list fails at the first Add.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Controls;
using telviRo.Application.ViewModels;

namespace telviRo.Presentation.UserControls
{
    public static partial class HumanBodyPartHelper
    {
        #region Create Sub Parts Infant


        /// <summary>
        /// Appends the infant regions. The anterior cells are 45 by 34, with columns at 164 and 209
        /// and rows at 280 and 314, so the 2 by 2 block runs from 164 to 254 across and from 280 to
        /// 348 down.
        /// </summary>
        private static void CreateSubBodyPartsForInfant(Image humanBody, List<Adorner> subBodyPartAdorners)
        {
            // One variable is reused for every part, so each Add must stay directly after its own
            // CreateSubBodyPart call. Moving an Add below the next call would add the later
            // adorner twice and drop the earlier one.
            Adorner subBodyPart;

            //larynx
            subBodyPart = CreateSubBodyPart(humanBody, HumanBodyPart.Larynx, new List<HumanBodyView> { HumanBodyView.Anterior }, new Point(209, 280), new Size(45, 34));
            // Larynx is the 209 column, top row; its bottom edge 280 + 34 = 314 is where the
            // trachea starts.
            subBodyPartAdorners.Add(subBodyPart);

            //trachea
            subBodyPart = CreateSubBodyPart(humanBody, HumanBodyPart.Trachea, new List<HumanBodyView> { HumanBodyView.Anterior }, new Point(209, 314), new Size(45, 34));
            // Trachea ends at 314 + 34 = 348, the bottom of the anterior block.
            subBodyPartAdorners.Add(subBodyPart);

            //left clavicle
            subBodyPart = CreateSubBodyPart(humanBody, HumanBodyPart.LeftClavicle, new List<HumanBodyView> { HumanBodyView.Anterior }, new Point(164, 280), new Size(45, 34));
            // 164 + 45 = 209, so the left clavicle's right edge meets the larynx in the top row.
            subBodyPartAdorners.Add(subBodyPart);

            //right clavicle
            subBodyPart = CreateSubBodyPart(humanBody, HumanBodyPart.RightClavicle, new List<HumanBodyView> { HumanBodyView.Anterior }, new Point(164, 314), new Size(45, 34));
            // Right clavicle fills the last cell, under the left clavicle.
            subBodyPartAdorners.Add(subBodyPart);

            //neck
            subBodyPart = CreateSubBodyPart(humanBody, HumanBodyPart.Neck, new List<HumanBodyView> { HumanBodyView.Anterior }, new Point(186, 331), new Size(45, 17));
            // Neck is 45 wide but only 17 tall. It runs from 186 to 231, straddling both columns,
            // and 331 + 17 = 348 keeps it in the lower half of the bottom row, over the trachea
            // and right clavicle.
            subBodyPartAdorners.Add(subBodyPart);

            //chest
            subBodyPart = CreateSubBodyPart(humanBody, HumanBodyPart.Chest, new List<HumanBodyView> { HumanBodyView.Anterior }, new Point(164.2, 280.5), new Size(90, 68));
            // Chest is 90 by 68, two cells each way, laid over all four cells and the neck and
            // ending at 254.2 and 348.5.
            subBodyPartAdorners.Add(subBodyPart);

            //abdomen
            subBodyPart = CreateSubBodyPart(humanBody, HumanBodyPart.Abdomen, new List<HumanBodyView> { HumanBodyView.Posterior }, new Point(203.5, 214), new Size(15, 37));
            // Posterior columns are 166 to 203.5 (37.5 wide), a 15-wide stripe to 218.5, and 218.5
            // to 256. Abdomen is the stripe's first row, 214 to 251.
            subBodyPartAdorners.Add(subBodyPart);

            //hips
            subBodyPart = CreateSubBodyPart(humanBody, HumanBodyPart.Hips, new List<HumanBodyView> { HumanBodyView.Posterior }, new Point(203.5, 251), new Size(15, 74));
            // Hips take the second row, 74 tall, twice the 37 of the other rows, so the rows start
            // at 214, 251, 325 and 362.
            subBodyPartAdorners.Add(subBodyPart);

            //left hand
            subBodyPart = CreateSubBodyPart(humanBody, HumanBodyPart.LeftHand, new List<HumanBodyView> { HumanBodyView.Posterior }, new Point(203.5, 325), new Size(15, 37));
            // Left hand is the stripe's third row, 325 to 362.
            subBodyPartAdorners.Add(subBodyPart);

            //right hand
            subBodyPart = CreateSubBodyPart(humanBody, HumanBodyPart.RightHand, new List<HumanBodyView> { HumanBodyView.Posterior }, new Point(203.5, 362), new Size(15, 37));
            // Right hand is the fourth row and ends at 362 + 37 = 399, the bottom of the posterior
            // grid.
            subBodyPartAdorners.Add(subBodyPart);

            //left ear
            subBodyPart = CreateSubBodyPart(humanBody, HumanBodyPart.LeftEar, new List<HumanBodyView> { HumanBodyView.Anterior }, new Point(164.2, 170.11), new Size(42, 15));
            // Ears share a 15-tall band at 170.11. The left ear is the 42-wide half from 164.2 to
            // 206.2.
            subBodyPartAdorners.Add(subBodyPart);

            //right ear
            subBodyPart = CreateSubBodyPart(humanBody, HumanBodyPart.RightEar, new List<HumanBodyView> { HumanBodyView.Anterior }, new Point(206.2, 170.11), new Size(42, 15));
            // Right ear starts at 206.2, exactly where the left ear ends.
            subBodyPartAdorners.Add(subBodyPart);

            //both ears
            subBodyPart = CreateSubBodyPart(humanBody, HumanBodyPart.BothEars, new List<HumanBodyView> { HumanBodyView.Anterior }, new Point(164.2, 170.11), new Size(84, 15));
            // Both ears is 84 = 42 + 42 wide, covering both halves from the same corner as the
            // left ear.
            subBodyPartAdorners.Add(subBodyPart);

            //left upper arm
            subBodyPart = CreateSubBodyPart(humanBody, HumanBodyPart.LeftUpperArm, new List<HumanBodyView> { HumanBodyView.Posterior }, new Point(166, 214), new Size(37.5, 37));
            // Left upper arm is the 166 column, first row; 166 + 37.5 = 203.5 meets the stripe.
            subBodyPartAdorners.Add(subBodyPart);

            //left forearm
            subBodyPart = CreateSubBodyPart(humanBody, HumanBodyPart.LeftForeArm, new List<HumanBodyView> { HumanBodyView.Posterior }, new Point(166, 251), new Size(37.5, 74));
            // Left forearm takes the tall second row, matching the hips' 74.
            subBodyPartAdorners.Add(subBodyPart);

            //right upper arm
            subBodyPart = CreateSubBodyPart(humanBody, HumanBodyPart.RightUpperArm, new List<HumanBodyView> { HumanBodyView.Posterior }, new Point(166, 325), new Size(37.5, 37));
            // The right arm also uses the 166 column, in rows three and four; the 218.5 column
            // holds the BodyArm parts in the same row pattern.
            subBodyPartAdorners.Add(subBodyPart);

            //right forearm
            subBodyPart = CreateSubBodyPart(humanBody, HumanBodyPart.RightForeArm, new List<HumanBodyView> { HumanBodyView.Posterior }, new Point(166, 362), new Size(37.5, 37));
            // Right forearm is only 37 tall because it takes the fourth row, from 362 to 399.
            subBodyPartAdorners.Add(subBodyPart);

            //left body upper arm
            subBodyPart = CreateSubBodyPart(humanBody, HumanBodyPart.LeftBodyUpperArm, new List<HumanBodyView> { HumanBodyView.Posterior }, new Point(218.5, 214), new Size(37.5, 37));
            // The BodyArm column runs from 218.5 to 218.5 + 37.5 = 256, sharing the rows of the
            // 166 column.
            subBodyPartAdorners.Add(subBodyPart);

            //left body forearm
            subBodyPart = CreateSubBodyPart(humanBody, HumanBodyPart.LeftBodyForeArm, new List<HumanBodyView> { HumanBodyView.Posterior }, new Point(218.5, 251), new Size(37.5, 74));
            // Second row again, 251 to 325.
            subBodyPartAdorners.Add(subBodyPart);

            //right body upper arm
            subBodyPart = CreateSubBodyPart(humanBody, HumanBodyPart.RightBodyUpperArm, new List<HumanBodyView> { HumanBodyView.Posterior }, new Point(218.5, 325), new Size(37.5, 37));
            // Third row, 325 to 362.
            subBodyPartAdorners.Add(subBodyPart);

            //right body forearm
            subBodyPart = CreateSubBodyPart(humanBody, HumanBodyPart.RightBodyForeArm, new List<HumanBodyView> { HumanBodyView.Posterior }, new Point(218.5, 362), new Size(37.5, 37));
            // Fourth row, ending at 399 like the rest of the grid.
            subBodyPartAdorners.Add(subBodyPart);

            //back
            subBodyPart = CreateSubBodyPart(humanBody, HumanBodyPart.Back, new List<HumanBodyView> { HumanBodyView.Posterior }, new Point(166, 230), new Size(89, 121));
            // Back spans 166 to 255 across and 230 to 351 down, lying over cells of all three
            // columns in rows one to three. It is added last, as the 22nd entry.
            subBodyPartAdorners.Add(subBodyPart);
        }
        #endregion

        #region Create Sub Parts AdultMale
        /// <summary>
        /// Appends the adult male regions in the same order and pattern as the infant method.
        /// Anterior cells are 48 by 35, with columns at 160 and 208 and rows at 201 and 236, so the
        /// block runs from 160 to 256 and from 201 to 271.
        /// </summary>
        private static void CreateSubBodyPartsForMale(Image humanBody, List<Adorner> subBodyPartAdorners)
        {
            // Posterior columns here are 158 to 199.5, a 15-wide stripe to 214.5, and 214.5 to
            // 256. Rows start at 96, 141, 231 and 276 and end at 321, the second row being 90 tall
            // against 45 for the others.
            Adorner subBodyPart;

            //larynx
            subBodyPart = CreateSubBodyPart(humanBody, HumanBodyPart.Larynx, new List<HumanBodyView> { HumanBodyView.Anterior }, new Point(208, 201), new Size(48, 35));
            // Larynx is the 208 column, top row.
            subBodyPartAdorners.Add(subBodyPart);

            //trachea
            subBodyPart = CreateSubBodyPart(humanBody, HumanBodyPart.Trachea, new List<HumanBodyView> { HumanBodyView.Anterior }, new Point(208, 236), new Size(48, 35));
            // 201 + 35 = 236 puts the trachea directly under the larynx.
            subBodyPartAdorners.Add(subBodyPart);

            //left clavicle
            subBodyPart = CreateSubBodyPart(humanBody, HumanBodyPart.LeftClavicle, new List<HumanBodyView> { HumanBodyView.Anterior }, new Point(160, 201), new Size(48, 35));
            // 160 + 48 = 208, so the left clavicle meets the larynx.
            subBodyPartAdorners.Add(subBodyPart);

            //right clavicle
            subBodyPart = CreateSubBodyPart(humanBody, HumanBodyPart.RightClavicle, new List<HumanBodyView> { HumanBodyView.Anterior }, new Point(160, 236), new Size(48, 35));
            // Right clavicle fills the remaining cell.
            subBodyPartAdorners.Add(subBodyPart);

            //neck
            subBodyPart = CreateSubBodyPart(humanBody, HumanBodyPart.Neck, new List<HumanBodyView> { HumanBodyView.Anterior }, new Point(184, 236), new Size(48, 35));
            // Unlike the infant neck, this neck is a full 48 by 35 cell. It runs from 184 to 232
            // across both columns and fills the second row, 236 to 271.
            subBodyPartAdorners.Add(subBodyPart);

            //chest
            subBodyPart = CreateSubBodyPart(humanBody, HumanBodyPart.Chest, new List<HumanBodyView> { HumanBodyView.Anterior }, new Point(160.8, 201.25), new Size(96.5, 70.5));
            // Chest spans 160.8 to 257.3 across and 201.25 to 271.75 down, just past the block on
            // the right and bottom.
            subBodyPartAdorners.Add(subBodyPart);

            //abdomen
            subBodyPart = CreateSubBodyPart(humanBody, HumanBodyPart.Abdomen, new List<HumanBodyView> { HumanBodyView.Posterior }, new Point(199.5, 96), new Size(15, 45));
            // Abdomen is the stripe's first row, 96 to 141.
            subBodyPartAdorners.Add(subBodyPart);

            //hips
            subBodyPart = CreateSubBodyPart(humanBody, HumanBodyPart.Hips, new List<HumanBodyView> { HumanBodyView.Posterior }, new Point(199.5, 141), new Size(15, 90));
            // Hips fill the 90-tall second row, 141 to 231.
            subBodyPartAdorners.Add(subBodyPart);

            //left hand
            subBodyPart = CreateSubBodyPart(humanBody, HumanBodyPart.LeftHand, new List<HumanBodyView> { HumanBodyView.Posterior }, new Point(199.5, 231), new Size(15, 45));
            // Third row, 231 to 276.
            subBodyPartAdorners.Add(subBodyPart);

            //right hand
            subBodyPart = CreateSubBodyPart(humanBody, HumanBodyPart.RightHand, new List<HumanBodyView> { HumanBodyView.Posterior }, new Point(199.5, 276), new Size(15, 45));
            // Fourth row, ending at 321.
            subBodyPartAdorners.Add(subBodyPart);

            //left ear
            subBodyPart = CreateSubBodyPart(humanBody, HumanBodyPart.LeftEar, new List<HumanBodyView> { HumanBodyView.Anterior }, new Point(181.2, 65.5), new Size(28.5, 15));
            // Ear halves are 28.5 wide; 181.2 + 28.5 = 209.7 is where the right ear starts.
            subBodyPartAdorners.Add(subBodyPart);

            //right ear
            subBodyPart = CreateSubBodyPart(humanBody, HumanBodyPart.RightEar, new List<HumanBodyView> { HumanBodyView.Anterior }, new Point(209.7, 65.5), new Size(28.5, 15));
            // Right ear runs from 209.7 to 238.2.
            subBodyPartAdorners.Add(subBodyPart);

            //both ears
            subBodyPart = CreateSubBodyPart(humanBody, HumanBodyPart.BothEars, new List<HumanBodyView> { HumanBodyView.Anterior }, new Point(181.2, 65.5), new Size(57, 15));
            // Both ears is 57 = 2 × 28.5 wide, from the left ear's corner.
            subBodyPartAdorners.Add(subBodyPart);

            //left upper arm
            subBodyPart = CreateSubBodyPart(humanBody, HumanBodyPart.LeftUpperArm, new List<HumanBodyView> { HumanBodyView.Posterior }, new Point(158, 96), new Size(41.5, 45));
            // 158 + 41.5 = 199.5 meets the stripe.
            subBodyPartAdorners.Add(subBodyPart);

            //left forearm
            subBodyPart = CreateSubBodyPart(humanBody, HumanBodyPart.LeftForeArm, new List<HumanBodyView> { HumanBodyView.Posterior }, new Point(158, 141), new Size(41.5, 90));
            // Second row, 90 tall.
            subBodyPartAdorners.Add(subBodyPart);

            //right upper arm
            subBodyPart = CreateSubBodyPart(humanBody, HumanBodyPart.RightUpperArm, new List<HumanBodyView> { HumanBodyView.Posterior }, new Point(158, 231), new Size(41.5, 45));
            // Third row of the 158 column.
            subBodyPartAdorners.Add(subBodyPart);

            //right forearm
            subBodyPart = CreateSubBodyPart(humanBody, HumanBodyPart.RightForeArm, new List<HumanBodyView> { HumanBodyView.Posterior }, new Point(158, 276), new Size(41.5, 45));
            // Fourth row, 45 tall.
            subBodyPartAdorners.Add(subBodyPart);

            //left body upper arm
            subBodyPart = CreateSubBodyPart(humanBody, HumanBodyPart.LeftBodyUpperArm, new List<HumanBodyView> { HumanBodyView.Posterior }, new Point(214.5, 96), new Size(41.5, 45));
            // The 214.5 column ends at 256, the same right edge as the anterior block.
            subBodyPartAdorners.Add(subBodyPart);

            //left body forearm
            subBodyPart = CreateSubBodyPart(humanBody, HumanBodyPart.LeftBodyForeArm, new List<HumanBodyView> { HumanBodyView.Posterior }, new Point(214.5, 141), new Size(41.5, 90));
            // Second row, 141 to 231.
            subBodyPartAdorners.Add(subBodyPart);

            //right body upper arm
            subBodyPart = CreateSubBodyPart(humanBody, HumanBodyPart.RightBodyUpperArm, new List<HumanBodyView> { HumanBodyView.Posterior }, new Point(214.5, 231), new Size(41.5, 45));
            // Third row, 231 to 276.
            subBodyPartAdorners.Add(subBodyPart);

            //right body forearm
            subBodyPart = CreateSubBodyPart(humanBody, HumanBodyPart.RightBodyForeArm, new List<HumanBodyView> { HumanBodyView.Posterior }, new Point(214.5, 276), new Size(41.5, 45));
            // Fourth row, 276 to 321.
            subBodyPartAdorners.Add(subBodyPart);

            //back
            subBodyPart = CreateSubBodyPart(humanBody, HumanBodyPart.Back, new List<HumanBodyView> { HumanBodyView.Posterior }, new Point(158, 141), new Size(97, 128));
            // Back starts at the left forearm's corner (158, 141) and spans 97 by 128, reaching
            // 255 across and 269 down, inside the third row.
            subBodyPartAdorners.Add(subBodyPart);
        }
        #endregion

        #region Create Sub Parts AdultBoy
        /// <summary>
        /// Appends the boy regions in the same order and pattern. Anterior cells are 45 by 35, with
        /// columns at 163 and 208 and rows at 210 and 245, so the block runs from 163 to 253 and
        /// from 210 to 280.
        /// </summary>
        private static void CreateSubBodyPartsForBoy(Image humanBody, List<Adorner> subBodyPartAdorners)
        {
            // Posterior columns are 162 to 202.5, a 15-wide stripe to 217.5, and 217.5 to 258.
            // Rows start at 120, 158, 234 and 272 and end at 310, the second row being 76 tall
            // against 38.
            Adorner subBodyPart;

            //larynx
            subBodyPart = CreateSubBodyPart(humanBody, HumanBodyPart.Larynx, new List<HumanBodyView> { HumanBodyView.Anterior }, new Point(208, 210), new Size(45, 35));
            // Larynx is the 208 column, top row.
            subBodyPartAdorners.Add(subBodyPart);

            //trachea
            subBodyPart = CreateSubBodyPart(humanBody, HumanBodyPart.Trachea, new List<HumanBodyView> { HumanBodyView.Anterior }, new Point(208, 245), new Size(45, 35));
            // 210 + 35 = 245 puts the trachea directly under the larynx.
            subBodyPartAdorners.Add(subBodyPart);

            //left clavicle
            subBodyPart = CreateSubBodyPart(humanBody, HumanBodyPart.LeftClavicle, new List<HumanBodyView> { HumanBodyView.Anterior }, new Point(163, 210), new Size(45, 35));
            // 163 + 45 = 208, so the left clavicle meets the larynx.
            subBodyPartAdorners.Add(subBodyPart);

            //right clavicle
            subBodyPart = CreateSubBodyPart(humanBody, HumanBodyPart.RightClavicle, new List<HumanBodyView> { HumanBodyView.Anterior }, new Point(163, 245), new Size(45, 35));
            // Right clavicle fills the remaining cell.
            subBodyPartAdorners.Add(subBodyPart);

            //neck
            subBodyPart = CreateSubBodyPart(humanBody, HumanBodyPart.Neck, new List<HumanBodyView> { HumanBodyView.Anterior }, new Point(185, 245), new Size(45, 35));
            // Neck is a full 45 by 35 cell from 185 to 230, in the second row.
            subBodyPartAdorners.Add(subBodyPart);

            //chest
            subBodyPart = CreateSubBodyPart(humanBody, HumanBodyPart.Chest, new List<HumanBodyView> { HumanBodyView.Anterior }, new Point(163.2, 210.5), new Size(90, 70));
            // Chest covers 163.2 to 253.2 across and 210.5 to 280.5 down, over the whole block.
            subBodyPartAdorners.Add(subBodyPart);

            //abdomen
            subBodyPart = CreateSubBodyPart(humanBody, HumanBodyPart.Abdomen, new List<HumanBodyView> { HumanBodyView.Posterior }, new Point(202.5, 120), new Size(15, 38));
            // First stripe row, 120 to 158.
            subBodyPartAdorners.Add(subBodyPart);

            //hips
            subBodyPart = CreateSubBodyPart(humanBody, HumanBodyPart.Hips, new List<HumanBodyView> { HumanBodyView.Posterior }, new Point(202.5, 158), new Size(15, 76));
            // Hips fill the 76-tall second row, ending at 234.
            subBodyPartAdorners.Add(subBodyPart);

            //left hand
            subBodyPart = CreateSubBodyPart(humanBody, HumanBodyPart.LeftHand, new List<HumanBodyView> { HumanBodyView.Posterior }, new Point(202.5, 234), new Size(15, 38));
            // Third row, 234 to 272.
            subBodyPartAdorners.Add(subBodyPart);

            //right hand
            subBodyPart = CreateSubBodyPart(humanBody, HumanBodyPart.RightHand, new List<HumanBodyView> { HumanBodyView.Posterior }, new Point(202.5, 272), new Size(15, 38));
            // Fourth row, ending at 310.
            subBodyPartAdorners.Add(subBodyPart);

            //left ear
            subBodyPart = CreateSubBodyPart(humanBody, HumanBodyPart.LeftEar, new List<HumanBodyView> { HumanBodyView.Anterior }, new Point(173.2, 81.11), new Size(33, 15));
            // Ear halves are 33 wide; 173.2 + 33 = 206.2 is where the right ear starts.
            subBodyPartAdorners.Add(subBodyPart);

            //right ear
            subBodyPart = CreateSubBodyPart(humanBody, HumanBodyPart.RightEar, new List<HumanBodyView> { HumanBodyView.Anterior }, new Point(206.2, 81.11), new Size(33, 15));
            // Right ear runs from 206.2 to 239.2.
            subBodyPartAdorners.Add(subBodyPart);

            //both ears
            subBodyPart = CreateSubBodyPart(humanBody, HumanBodyPart.BothEars, new List<HumanBodyView> { HumanBodyView.Anterior }, new Point(173.2, 81.11), new Size(66, 15));
            // Both ears is 66 = 2 × 33 wide.
            subBodyPartAdorners.Add(subBodyPart);

            //left upper arm
            subBodyPart = CreateSubBodyPart(humanBody, HumanBodyPart.LeftUpperArm, new List<HumanBodyView> { HumanBodyView.Posterior }, new Point(162, 120), new Size(40.5, 38));
            // 162 + 40.5 = 202.5 meets the stripe.
            subBodyPartAdorners.Add(subBodyPart);

            //left forearm
            subBodyPart = CreateSubBodyPart(humanBody, HumanBodyPart.LeftForeArm, new List<HumanBodyView> { HumanBodyView.Posterior }, new Point(162, 158), new Size(40.5, 76));
            // Second row, 76 tall.
            subBodyPartAdorners.Add(subBodyPart);

            //right upper arm
            subBodyPart = CreateSubBodyPart(humanBody, HumanBodyPart.RightUpperArm, new List<HumanBodyView> { HumanBodyView.Posterior }, new Point(162, 234), new Size(40.5, 38));
            // Third row of the 162 column.
            subBodyPartAdorners.Add(subBodyPart);

            //right forearm
            subBodyPart = CreateSubBodyPart(humanBody, HumanBodyPart.RightForeArm, new List<HumanBodyView> { HumanBodyView.Posterior }, new Point(162, 272), new Size(40.5, 38));
            // Fourth row, 38 tall.
            subBodyPartAdorners.Add(subBodyPart);

            //left body upper arm
            subBodyPart = CreateSubBodyPart(humanBody, HumanBodyPart.LeftBodyUpperArm, new List<HumanBodyView> { HumanBodyView.Posterior }, new Point(217.5, 120), new Size(40.5, 38));
            // The 217.5 column ends at 258.
            subBodyPartAdorners.Add(subBodyPart);

            //left body forearm
            subBodyPart = CreateSubBodyPart(humanBody, HumanBodyPart.LeftBodyForeArm, new List<HumanBodyView> { HumanBodyView.Posterior }, new Point(217.5, 158), new Size(40.5, 76));
            // Second row, 158 to 234.
            subBodyPartAdorners.Add(subBodyPart);

            //right body upper arm
            subBodyPart = CreateSubBodyPart(humanBody, HumanBodyPart.RightBodyUpperArm, new List<HumanBodyView> { HumanBodyView.Posterior }, new Point(217.5, 234), new Size(40.5, 38));
            // Third row, 234 to 272.
            subBodyPartAdorners.Add(subBodyPart);

            //right body forearm
            subBodyPart = CreateSubBodyPart(humanBody, HumanBodyPart.RightBodyForeArm, new List<HumanBodyView> { HumanBodyView.Posterior }, new Point(217.5, 272), new Size(40.5, 38));
            // Fourth row, 272 to 310.
            subBodyPartAdorners.Add(subBodyPart);

            //back
            subBodyPart = CreateSubBodyPart(humanBody, HumanBodyPart.Back, new List<HumanBodyView> { HumanBodyView.Posterior }, new Point(162, 156), new Size(97, 125));
            // Back spans 162 to 259 across and 156 to 281 down, lying over the second and third
            // rows of all three columns.
            subBodyPartAdorners.Add(subBodyPart);
        }
        #endregion


        #region Create Sub Parts AdultFemale
        /// <summary>
        /// Builds the same regions in the same order as the other methods, placed over the female
        /// diagram's main parts (the picture is a blank placeholder): the anterior cells lie over
        /// the female hip region (163.2, 214, 90 by 70), the ears share the female ear band (184.2,
        /// 80.5, 45 by 15), and the posterior columns and rows lie over the female back thorax
        /// (162.2, 120.11, 96 by 195).
        /// </summary>
        private static void CreateSubBodyPartsForFemale(Image humanBody, List<Adorner> subBodyPartAdorners)
        {
            // The anterior cells are 45 by 35, with columns at 163 and 208 and rows at 214 and
            // 249.
            Adorner subBodyPart;

            //larynx
            subBodyPart = CreateSubBodyPart(humanBody, HumanBodyPart.Larynx, new List<HumanBodyView> { HumanBodyView.Anterior }, new Point(208, 214), new Size(45, 35));
            // Larynx is the 208 column, top row, 214 to 249.
            subBodyPartAdorners.Add(subBodyPart);

            //trachea
            subBodyPart = CreateSubBodyPart(humanBody, HumanBodyPart.Trachea, new List<HumanBodyView> { HumanBodyView.Anterior }, new Point(208, 249), new Size(45, 35));
            // Trachea is directly under the larynx, 249 to 284.
            subBodyPartAdorners.Add(subBodyPart);

            //left clavicle
            subBodyPart = CreateSubBodyPart(humanBody, HumanBodyPart.LeftClavicle, new List<HumanBodyView> { HumanBodyView.Anterior }, new Point(163, 214), new Size(45, 35));
            // 163 + 45 = 208, so the left clavicle meets the larynx.
            subBodyPartAdorners.Add(subBodyPart);

            //right clavicle
            subBodyPart = CreateSubBodyPart(humanBody, HumanBodyPart.RightClavicle, new List<HumanBodyView> { HumanBodyView.Anterior }, new Point(163, 249), new Size(45, 35));
            // Right clavicle fills the last cell.
            subBodyPartAdorners.Add(subBodyPart);

            //neck
            subBodyPart = CreateSubBodyPart(humanBody, HumanBodyPart.Neck, new List<HumanBodyView> { HumanBodyView.Anterior }, new Point(185, 249), new Size(45, 35));
            // Neck runs from 185 to 230 across both columns, in the second row.
            subBodyPartAdorners.Add(subBodyPart);

            //chest
            subBodyPart = CreateSubBodyPart(humanBody, HumanBodyPart.Chest, new List<HumanBodyView> { HumanBodyView.Anterior }, new Point(163.2, 214), new Size(90, 70));
            // Chest runs from 163.2 to 253.2 and from 214 to 284, over the whole anterior block.
            subBodyPartAdorners.Add(subBodyPart);

            //abdomen
            subBodyPart = CreateSubBodyPart(humanBody, HumanBodyPart.Abdomen, new List<HumanBodyView> { HumanBodyView.Posterior }, new Point(202.5, 120), new Size(15, 39));
            // The posterior columns are 162 to 202.5, a 15-wide stripe to 217.5, and 217.5 to 258.
            // Rows start at 120, 159, 237 and 276, and the second row is 78 tall, twice the
            // others' 39, so the four rows fill the 195 of the back thorax.
            subBodyPartAdorners.Add(subBodyPart);

            //hips
            subBodyPart = CreateSubBodyPart(humanBody, HumanBodyPart.Hips, new List<HumanBodyView> { HumanBodyView.Posterior }, new Point(202.5, 159), new Size(15, 78));
            // Hips end at 159 + 78 = 237, where the hands' rows begin.
            subBodyPartAdorners.Add(subBodyPart);

            //left hand
            subBodyPart = CreateSubBodyPart(humanBody, HumanBodyPart.LeftHand, new List<HumanBodyView> { HumanBodyView.Posterior }, new Point(202.5, 237), new Size(15, 39));
            // Third stripe row, 237 to 276.
            subBodyPartAdorners.Add(subBodyPart);

            //right hand
            subBodyPart = CreateSubBodyPart(humanBody, HumanBodyPart.RightHand, new List<HumanBodyView> { HumanBodyView.Posterior }, new Point(202.5, 276), new Size(15, 39));
            // Fourth row, ending at 276 + 39 = 315.
            subBodyPartAdorners.Add(subBodyPart);

            //left ear
            subBodyPart = CreateSubBodyPart(humanBody, HumanBodyPart.LeftEar, new List<HumanBodyView> { HumanBodyView.Anterior }, new Point(184.2, 80.5), new Size(22.5, 15));
            // Ear halves are 22.5 wide, so 184.2 + 22.5 = 206.7 is where the right ear starts.
            subBodyPartAdorners.Add(subBodyPart);

            //right ear
            subBodyPart = CreateSubBodyPart(humanBody, HumanBodyPart.RightEar, new List<HumanBodyView> { HumanBodyView.Anterior }, new Point(206.7, 80.5), new Size(22.5, 15));
            // Right ear ends at 229.2.
            subBodyPartAdorners.Add(subBodyPart);

            //both ears
            subBodyPart = CreateSubBodyPart(humanBody, HumanBodyPart.BothEars, new List<HumanBodyView> { HumanBodyView.Anterior }, new Point(184.2, 80.5), new Size(45, 15));
            // Both ears is 45 = 2 × 22.5 wide, the whole ear band.
            subBodyPartAdorners.Add(subBodyPart);

            //left upper arm
            subBodyPart = CreateSubBodyPart(humanBody, HumanBodyPart.LeftUpperArm, new List<HumanBodyView> { HumanBodyView.Posterior }, new Point(162, 120), new Size(40.5, 39));
            // 162 + 40.5 = 202.5 meets the stripe.
            subBodyPartAdorners.Add(subBodyPart);

            //left forearm
            subBodyPart = CreateSubBodyPart(humanBody, HumanBodyPart.LeftForeArm, new List<HumanBodyView> { HumanBodyView.Posterior }, new Point(162, 159), new Size(40.5, 78));
            // Second row, 78 tall.
            subBodyPartAdorners.Add(subBodyPart);

            //right upper arm
            subBodyPart = CreateSubBodyPart(humanBody, HumanBodyPart.RightUpperArm, new List<HumanBodyView> { HumanBodyView.Posterior }, new Point(162, 237), new Size(40.5, 39));
            // Third row of the 162 column.
            subBodyPartAdorners.Add(subBodyPart);

            //right forearm
            subBodyPart = CreateSubBodyPart(humanBody, HumanBodyPart.RightForeArm, new List<HumanBodyView> { HumanBodyView.Posterior }, new Point(162, 276), new Size(40.5, 39));
            // Fourth row, ending at 315.
            subBodyPartAdorners.Add(subBodyPart);

            //left body upper arm
            subBodyPart = CreateSubBodyPart(humanBody, HumanBodyPart.LeftBodyUpperArm, new List<HumanBodyView> { HumanBodyView.Posterior }, new Point(217.5, 120), new Size(40.5, 39));
            // The 217.5 column ends at 258.
            subBodyPartAdorners.Add(subBodyPart);

            //left body forearm
            subBodyPart = CreateSubBodyPart(humanBody, HumanBodyPart.LeftBodyForeArm, new List<HumanBodyView> { HumanBodyView.Posterior }, new Point(217.5, 159), new Size(40.5, 78));
            // Second row, 159 to 237.
            subBodyPartAdorners.Add(subBodyPart);

            //right body upper arm
            subBodyPart = CreateSubBodyPart(humanBody, HumanBodyPart.RightBodyUpperArm, new List<HumanBodyView> { HumanBodyView.Posterior }, new Point(217.5, 237), new Size(40.5, 39));
            // Third row, 237 to 276.
            subBodyPartAdorners.Add(subBodyPart);

            //right body forearm
            subBodyPart = CreateSubBodyPart(humanBody, HumanBodyPart.RightBodyForeArm, new List<HumanBodyView> { HumanBodyView.Posterior }, new Point(217.5, 276), new Size(40.5, 39));
            // Fourth row, the last cell before the back.
            subBodyPartAdorners.Add(subBodyPart);

            //back
            subBodyPart = CreateSubBodyPart(humanBody, HumanBodyPart.Back, new List<HumanBodyView> { HumanBodyView.Posterior }, new Point(160, 152), new Size(96, 126));
            // The back is the female back chest region, 160 to 256 across and 152 to 278 down.
            subBodyPartAdorners.Add(subBodyPart);
        }
        #endregion
    }
}
