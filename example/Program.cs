// Does the browser's part: loads the page, prints it and clicks the tile each line names.
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;

UIElement page = Plugin.Load(Path.Combine(AppContext.BaseDirectory, "Page.xaml"));
Uri on = ((Image)page.FindName("vistaLogoOn")).Source;
for (string line = ""; line != null; line = Console.ReadLine())
{
    (page.FindName("square" + line) as Image)?.Click();
    for (int i = 0; i < 25; i++)
        Console.Write((((Image)page.FindName("square" + i / 5 + i % 5)).Source == on ? "O" : ".") + (i % 5 == 4 ? "\n" : ""));
    Console.WriteLine(((TextBlock)page.FindName("gameStatus")).Text + " " + ((Image)page.FindName("background")).GetValue(Canvas.LeftProperty));
}
