using System;
using System.Windows.Forms;

namespace ONLINE_TADAWOLE
{
    static class Program
    {
        /// <summary>
        /// Runs the hidden form until its copy of the updates is done. A first argument, when given,
        /// is the remote connection string.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Form1 form = new Form1();
            if (args.Length > 0)
                form.remote_connection_string = args[0];
            Application.Run(form);
        }
    }
}
