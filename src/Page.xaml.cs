/*
 * Runs a 5x5 lights-out game. On load it looks up the named images, collects the 25 squares in
 * row-major order, scrambles them with simulated clicks, and starts a timer that scrolls the
 * background. A click flips the clicked square and its orthogonal neighbours, then checks for a
 * win. A square's state is whether its Source equals the lit template image, so the templates must
 * be found before any toggle.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Browser;
using System.Windows.Input;

namespace LightsOut
{
    public class Page : Canvas
    {
        private Canvas canvas;

        private Image background;
        private Image square00, square01, square02, square03, square04;
        private Image square10, square11, square12, square13, square14;
        private Image square20, square21, square22, square23, square24;
        private Image square30, square31, square32, square33, square34;
        private Image square40, square41, square42, square43, square44;

        private Image vistaLogoOff, vistaLogoOn;
        private TextBlock gameStatus, gameStatus_Copy;

        public void Page_Loaded(object o, EventArgs e)
        {
            // Required to initialize variables
            InitializeComponent();
            // LoadArray looks up the squares through this canvas, so it must be set first.
            canvas = (Canvas)o;

            // This must run before RandomizeBoard, because scrambling walks and indexes the
            // squares list.
            LoadArray();
            RandomizeBoard();
            
            HtmlTimer timer = new HtmlTimer();
            timer.Interval = 1;
            timer.Enabled = true;
            timer.Tick += new EventHandler(timer_Tick);
        }

        List<Image> squares = new List<Image>();
        private void LoadArray()
        {
            for (int i = 0; i < 5; i++)
            {
                for (int j = 0; j < 5; j++)
                {
                    // The names are "square" plus row plus column, so a square's index is
                    // 5*row+column: square23 lands at 13. ClickSquare's neighbour arithmetic
                    // depends on this order.
                    squares.Add((Image)canvas.FindName("square" + i + j));
                }
            }
        }

        private void timer_Tick(Object sender, EventArgs e)
        {
            // The background moves 2 units per tick until Left is above 0, then jumps back to
            // -340. For example, 0 becomes 2, and 2 wraps to -340.
            double left = (double)background.GetValue(Canvas.LeftProperty);

            if (left <= 0)
                background.SetValue(Canvas.LeftProperty, left + 2);
            else
                background.SetValue(Canvas.LeftProperty, -340);
        }


        private void ClickSquare(object sender, MouseEventArgs e)
        {
            Image squareClicked = sender as Image;
            int index = squares.IndexOf(squareClicked);
            // Edge checks skip neighbours off the board. Index 9 (row 1, column 4) toggles 4, 8,
            // itself and 14, but has no right neighbour.
            if (index > 4)
            {
                ToggleSquare(squares[index - 5]);
            }
                                
            if (index % 5 != 0)
            {
                ToggleSquare(squares[index - 1]);
            }

            ToggleSquare(squares[index]);

            if (index % 5 != 4)
            {
                ToggleSquare(squares[index + 1]);
            }

            if (index < 20)
            {
                ToggleSquare(squares[index + 5]);
            }

            if(CheckForWin())
            {
                gameStatus.Text = "You Win";
            }
        }

        private void ToggleSquare(Image image)
        {
            // This compares Source references, so state is tracked only by which template's Source
            // a square holds.
            if (image.Source == vistaLogoOn.Source)
            {
                image.Source = vistaLogoOff.Source;
                image.Opacity = .5;
            }
            else
            {
                image.Source = vistaLogoOn.Source;
                image.Opacity = .75;
            }
        }

        private void RandomizeBoard()
        {
            Random random = new Random();

            foreach (Image image in squares)
            {                
                // Clicking tiles rather than toggling single ones keeps the start state solvable;
                // it may even already be a win.
                if (Convert.ToBoolean(random.Next(2)))
                {
                    ClickSquare(image, null);
                }
            }
        }

        private bool CheckForWin()
        {
            int litCount = 0;

            foreach (Image image in squares)
            {
                if (image.Source == vistaLogoOn.Source)
                {
                    litCount++;
                }
            }

            // A board that is all off and a board that is all lit both count as a win.
            return litCount == 0 || litCount == 25;
        }

        private void InitializeComponent()
        {
            this.background = this.FindName("background") as Image;
            this.square00 = this.FindName("square00") as Image;
            this.square01 = this.FindName("square01") as Image;
            this.square02 = this.FindName("square02") as Image;
            this.square03 = this.FindName("square03") as Image;
            this.square04 = this.FindName("square04") as Image;
            this.square10 = this.FindName("square10") as Image;
            this.square11 = this.FindName("square11") as Image;
            this.square12 = this.FindName("square12") as Image;
            this.square13 = this.FindName("square13") as Image;
            this.square14 = this.FindName("square14") as Image;
            this.square20 = this.FindName("square20") as Image;
            this.square21 = this.FindName("square21") as Image;
            this.square22 = this.FindName("square22") as Image;
            this.square23 = this.FindName("square23") as Image;
            this.square24 = this.FindName("square24") as Image;
            this.square30 = this.FindName("square30") as Image;
            this.square31 = this.FindName("square31") as Image;
            this.square32 = this.FindName("square32") as Image;
            this.square33 = this.FindName("square33") as Image;
            this.square34 = this.FindName("square34") as Image;
            this.square40 = this.FindName("square40") as Image;
            this.square41 = this.FindName("square41") as Image;
            this.square42 = this.FindName("square42") as Image;
            this.square43 = this.FindName("square43") as Image;
            this.square44 = this.FindName("square44") as Image;
            this.vistaLogoOff = this.FindName("vistaLogoOff") as Image;
            this.vistaLogoOn = this.FindName("vistaLogoOn") as Image;
            this.gameStatus = this.FindName("gameStatus") as TextBlock;
            this.gameStatus_Copy = this.FindName("gameStatus_Copy") as TextBlock;
        }
    }
}
