/*
 * Builds a demo window with a Carousel filling the form, holding five Views that each show their
 * number, between a left button calling ActivatePrevious and a right button calling ActivateNext,
 * then runs the form's message loop.
 */
using System;
using System.Windows.Forms;
using Creatives.Windows.Controls;
using View = Creatives.Windows.Controls.View;

namespace CarouselDemo
{
    /// <summary>
    /// Starts a Form hosting a Carousel of five views, with buttons to move it either way..
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main()
        {
            var carousel = new Carousel { Dock = DockStyle.Fill };
            for (int i = 1; i <= 5; i++)
            {
                var view = new View();
                view.Controls.Add(new Label { Text = i.ToString(), AutoSize = true });
                carousel.Views.Add(view);
            }
            var previous = new Button { Text = "<", Dock = DockStyle.Left, Width = 40 };
            previous.Click += (sender, e) => carousel.ActivatePrevious();
            var next = new Button { Text = ">", Dock = DockStyle.Right, Width = 40 };
            next.Click += (sender, e) => carousel.ActivateNext();
            var form = new Form { Text = "Carousel", Width = 800, Height = 300 };
            // The Fill control is added before the docked buttons, so WinForms docks the buttons
            // first and the carousel takes the space left between them.
            form.Controls.Add(carousel);
            form.Controls.Add(previous);
            form.Controls.Add(next);
            Application.Run(form);
        }
    }
}
