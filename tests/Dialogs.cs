using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Tests
{
    /// <summary> Answers the next dialog the code under test opens on this thread, from inside its modal loop. </summary>
    public static class Dialogs
    {
        public static void Answer(Action<Form> answer)
        {
            Timer timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                Form dialog = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal);
                if (dialog == null) return;
                timer.Dispose();
                answer(dialog);
            };
            timer.Start();
        }

        /// <summary> The first control of that type below parent, depth first, that matches. </summary>
        public static T Find<T>(Control parent, Func<T, bool> match = null) where T : Control
        {
            return All(parent).OfType<T>().First(c => match == null || match(c));
        }

        private static IEnumerable<Control> All(Control parent)
        {
            return parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));
        }
    }
}
