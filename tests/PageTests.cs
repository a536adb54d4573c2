/*
 * Checks the LightsOut page as loaded through the stub plug-in: the dealt board, click toggling,
 * the win text and the moving background. xUnit builds a new instance for each test, so each test
 * gets a freshly loaded page. A tile counts as lit when its Source equals the vistaLogoOn
 * template's, and SetBoard writes sources directly so that a test starts from a known board.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using Xunit;

namespace LightsOut.Tests
{
    public class PageTests
    {
        private UIElement page = Load();

        private static UIElement Load() => Plugin.Load(Path.Combine(AppContext.BaseDirectory, "Page.xaml"));

        private Image Find(string name) => (Image)page.FindName(name);

        /// <summary>
        /// Index i names row i / 5 and column i % 5, so tile 12 is square22 and tile 9 is square14.
        /// </summary>
        private Image Tile(int i) => Find("square" + i / 5 + i % 5);

        private int[] Lit() => Enumerable.Range(0, 25).Where(i => Tile(i).Source == Find("vistaLogoOn").Source).ToArray();

        private void SetBoard(params int[] lit)
        {
            for (int i = 0; i < 25; i++)
                Tile(i).Source = Find(lit.Contains(i) ? "vistaLogoOn" : "vistaLogoOff").Source;
        }

        [Fact]
        public void LoadDealsASolvableBoardOfTemplateTiles()
        {
            // The increment reloads the page, so each of the ten passes checks a newly dealt
            // board.
            for (int load = 0; load < 10; load++, page = Load())
            {
                Assert.NotEmpty(Lit());
                for (int i = 0; i < 25; i++)
                {
                    bool on = Lit().Contains(i);
                    Assert.Equal(Find(on ? "vistaLogoOn" : "vistaLogoOff").Source, Tile(i).Source);
                    Assert.Equal(on ? .75 : .5, Tile(i).Opacity);
                }
                // Solvable exactly when each pattern holds an even number of lit tiles.
                foreach (string pattern in new[] { "0111010101110111010101110", "1010110101000001010110101" })
                    Assert.Equal(0, Lit().Count(i => pattern[i] == '1') % 2);
            }
        }

        [Theory]
        [InlineData(12, new[] { 7, 11, 12, 13, 17 })]
        [InlineData(0, new[] { 0, 1, 5 })]
        [InlineData(9, new[] { 4, 8, 9, 14 })]
        public void ClickTogglesTheTileAndItsNeighboursWithoutWrapping(int tile, int[] toggled)
        {
            // With every tile dark, Lit after the click lists exactly the toggled tiles; tile 9
            // sits at row 1, column 4, so index 10 would appear if rows wrapped.
            SetBoard();
            Tile(tile).Click();
            Assert.Equal(toggled, Lit());
        }

        [Fact]
        public void ClickThatDarkensEveryTileShowsYouWin()
        {
            SetBoard(6);
            Tile(11).Click();
            Assert.Null(((TextBlock)page.FindName("gameStatus")).Text);
            SetBoard(7, 11, 12, 13, 17);
            Tile(12).Click();
            Assert.Equal("You Win", ((TextBlock)page.FindName("gameStatus")).Text);
        }

        [Fact]
        public void BackgroundMovesBy2AndGoesBackTo340PastZero()
        {
            Image background = Find("background");
            background.SetValue(Canvas.LeftProperty, 1);
            Thread.Sleep(100);
            // The cast holds because the stub's SetValue stores Left as a double, the type of the
            // property's default.
            double left = (double)background.GetValue(Canvas.LeftProperty);
            Assert.True(left % 2 == 0 && left <= 2, "Left is " + left);
        }
    }
}
