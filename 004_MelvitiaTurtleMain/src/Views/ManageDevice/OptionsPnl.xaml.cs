/*
 * Keeps the label text inside its button readable. On every button resize the font size changes
 * one point at a time: it shrinks while the text comes within 10 units of the button width, down
 * to 14, or grows while more than 30 units stay free, up to 22.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Melvitia.Turtle.Main.Views.ManageDevice
{
    /// <summary>
    /// Interaction logic for OptionsPnl.xaml
    /// </summary>
    public partial class OptionsPnl : UserControl
    {
        private const double MIN_FONT_SIZE = 14;
        private const double MAX_FONT_SIZE = 22;
        public OptionsPnl()
        {
            InitializeComponent();
            btn.SizeChanged += new SizeChangedEventHandler(Btn_SizeChanged);
        }

        private void Btn_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            double buttonW = btn.ActualWidth;
            double textW = text.ActualWidth;

            // Make smaller
            if (textW + 10 > buttonW)
            {
                while (textW + 10 > buttonW)
                {
                    if (text.FontSize <= MIN_FONT_SIZE)
                        return;
                    text.FontSize -= 1;
                    // UpdateLayout remeasures the text, so ActualWidth reflects the new font size
                    // before the loop condition is checked again.
                    text.UpdateLayout();
                    textW = text.ActualWidth;
                }
            }
            // Make greater
            else if (text.FontSize < MAX_FONT_SIZE)
            {
                // The 10 and 30 margins differ so that a fitting size neither shrinks nor grows.
                // For example, with a 120-wide button and 100-wide text, 110 is not above 120 and
                // 130 is not below it, so the size stays.
                while (textW + 30 < buttonW && text.FontSize < MAX_FONT_SIZE)
                {
                    text.FontSize += 1;
                    text.UpdateLayout();
                    textW = text.ActualWidth;
                }
            }
        }

        private static Action EmptyDelegate = delegate() { };

    }
}
