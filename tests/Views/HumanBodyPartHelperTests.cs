/*
 * Checks HumanBodyPartHelper's view-turning functions on HumanBodyView values, with no WPF
 * involved. One test walks the sideways ring with left turns and checks that each right turn
 * undoes them; the other checks turns up and down among the front, top and bottom views.
 */
using System;
using System.Collections.Generic;
using telviRo.Application.ViewModels;
using telviRo.Presentation.UserControls;
using Xunit;

namespace telviRo.Tests.Views
{
    /// <summary>
    /// The body diagram's rules that need no WPF: turning the TBSA diagram.
    /// </summary>
    public class HumanBodyPartHelperTests
    {
        [Fact]
        public void TurningLeftWalksTheEightViewRingAndTurningRightWalksItBack()
        {
            var seen = new List<HumanBodyView>();
            var view = HumanBodyView.FrontView;
            // Eight left turns from FrontView must visit eight different views and end back at
            // FrontView.
            for (int i = 0; i < 8; i++)
            {
                seen.Add(view);
                var next = HumanBodyPartHelper.RotateImageToLeft(view);
                Assert.Equal(view, HumanBodyPartHelper.RotateImageToRight(next));
                view = next;
            }

            Assert.Equal(HumanBodyView.FrontView, view);
            Assert.Equal(8, new HashSet<HumanBodyView>(seen).Count);
            Assert.Equal(HumanBodyView.FrontView, HumanBodyPartHelper.RotateImageToLeft(HumanBodyView.TopView));
            Assert.Equal(HumanBodyView.FrontView, HumanBodyPartHelper.RotateImageToRight(HumanBodyView.BottomView));
        }

        [Fact]
        public void TurningUpAndDownGoesBetweenFrontTopAndBottom()
        {
            // Turning toward the top shows the bottom view and toward the bottom shows the top;
            // the opposite turn from either returns to FrontView.
            Assert.Equal(HumanBodyView.BottomView, HumanBodyPartHelper.RotateImageToTop(HumanBodyView.FrontView));
            Assert.Equal(HumanBodyView.FrontView, HumanBodyPartHelper.RotateImageToTop(HumanBodyView.TopView));
            Assert.Equal(HumanBodyView.TopView, HumanBodyPartHelper.RotateImageToBottom(HumanBodyView.FrontView));
            Assert.Equal(HumanBodyView.FrontView, HumanBodyPartHelper.RotateImageToBottom(HumanBodyView.BottomView));
        }
    }
}
