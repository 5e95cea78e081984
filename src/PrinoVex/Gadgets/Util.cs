using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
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
            string strProgram = Path.GetFileName(Assembly.GetEntryAssembly().Location);
            // Processes are looked up by the name of the running image: the program itself on
            // Windows, the runtime under Mono, which names only its own process after the program.
            // There another instance is the one whose argument list holds the program's file.
            foreach (Process process in Process.GetProcessesByName(Path.GetFileNameWithoutExtension(current.MainModule.FileName)))
            {
                if (process.Id != current.Id && (process.ProcessName == current.ProcessName || RunsProgram(process.Id, strProgram)))
                {
                    return true;
                }
            }
            return false;
        }

        private static bool RunsProgram(int p_intProcessId, string p_strProgram)
        {
            string strArgumentsFile = "/proc/" + p_intProcessId + "/cmdline";
            if (!File.Exists(strArgumentsFile))
            {
                return false;
            }
            foreach (string strArgument in File.ReadAllText(strArgumentsFile).Split('\0'))
            {
                if (Path.GetFileName(strArgument) == p_strProgram)
                {
                    return true;
                }
            }
            return false;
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
