/*
 * Checks that alarm codes become text in the current language and that codes with no text come
 * back as their number. It runs on the UI thread and switches Main.DefaultLanguage. It then points
 * StaticClass.AppPath at temporary alarm files and reloads them with InitAlarm. The finally block
 * restores the language, the app path and the alarm texts beside the exe, so later tests see the
 * usual alarms.
 */
using System;
using System.IO;
using System.Text;
using Xunit;
using 串口测试.NewFolder1;

namespace 串口测试.Tests
{
    public class AlarmTests
    {
        [Fact]
        public void AlarmTextsFollowTheLanguageAndUnlistedCodesStayNumbers()
        {
            Ui.Run(() =>
            {
                // Init has to run before GetAlarm so the alarm texts are loaded; the language is
                // saved first so the finally block can put it back.
                StaticClass.Init();
                string language = Main.DefaultLanguage;
                try
                {
                    Main.DefaultLanguage = "zh-CN";
                    Assert.Equal("欠电压", LanguageClass.GetAlarm(3));
                    Main.DefaultLanguage = "en";
                    Assert.Equal("Undervoltage", LanguageClass.GetAlarm(3));
                    Assert.Equal("999", LanguageClass.GetAlarm(999));

                    // Files whose loading stops partway (the English file is shorter): a code with
                    // no English text, and one after the entry that failed, show as numbers.
                    string folder = Path.Combine(Path.GetTempPath(), "串口测试-alarms");
                    Directory.CreateDirectory(Path.Combine(folder, "zh-CN"));
                    Directory.CreateDirectory(Path.Combine(folder, "en"));
                    // The Chinese file is written as gb2312 and has codes 1, 2 and 4, while the
                    // English file has only code 1.
                    File.WriteAllText(Path.Combine(folder, "zh-CN", "alarm.txt"), "1=过电流\r\n2=过电压\r\n4=过载", Encoding.GetEncoding("gb2312"));
                    File.WriteAllText(Path.Combine(folder, "en", "alarm.txt"), "1=Overcurrent");
                    StaticClass.AppPath = folder;
                    LanguageClass.InitAlarm();
                    Assert.Equal("2", LanguageClass.GetAlarm(2));
                    Main.DefaultLanguage = "zh-CN";
                    Assert.Equal("过电压", LanguageClass.GetAlarm(2));
                    Assert.Equal("4", LanguageClass.GetAlarm(4));
                    Directory.Delete(folder, true);
                }
                finally
                {
                    Main.DefaultLanguage = language;
                    // Pointing AppPath back at the test host's folder and calling InitAlarm again
                    // reloads the usual files for later tests.
                    StaticClass.AppPath = AppDomain.CurrentDomain.BaseDirectory;
                    LanguageClass.InitAlarm();
                }
            });
        }
    }
}
