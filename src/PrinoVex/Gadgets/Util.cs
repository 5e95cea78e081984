using System.Diagnostics;
using System.Windows.Forms;

namespace PrinoVex.Gadgets
{
    /// <summary>
    /// The buttons an alert offers.
    /// </summary>
    public enum Choice
    {
        OK,
        YESNO
    }

    public static class Util
    {
        /// <summary>
        /// True while another process with this program's name runs.
        /// </summary>
        public static bool checkPrevInstance()
        {
            Process current = Process.GetCurrentProcess();
            return Process.GetProcessesByName(current.ProcessName).Length > 1;
        }

        public static DialogResult ShowAlert(string p_strTitle, string p_strText)
        {
            return ShowAlert(p_strTitle, p_strText, Choice.OK);
        }

        public static DialogResult ShowAlert(string p_strTitle, string p_strText, Choice p_Choice)
        {
            MessageBoxButtons buttons = p_Choice == Choice.YESNO ? MessageBoxButtons.YesNo : MessageBoxButtons.OK;
            return MessageBox.Show(p_strText, p_strTitle, buttons);
        }

        public static void FindAndKillProcess(string p_strName)
        {
            foreach (Process process in Process.GetProcessesByName(p_strName))
            {
                process.Kill();
            }
        }
    }
}
