using System;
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

        public static T Find<T>(Control parent, Func<T, bool> match = null) where T : Control
        {
            return parent.Controls.OfType<T>().First(c => match == null || match(c));
        }
    }
}
