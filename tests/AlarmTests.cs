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
                StaticClass.Init();
                string language = Main.DefaultLanguage;
                try
                {
                    Main.DefaultLanguage = "zh-CN";
                    Assert.Equal("欠电压", LanguageClass.GetAlarm(3));
                    Main.DefaultLanguage = "en";
                    Assert.Equal("Undervoltage", LanguageClass.GetAlarm(3));
                    Assert.Equal("999", LanguageClass.GetAlarm(999));
                }
                finally
                {
                    Main.DefaultLanguage = language;
                }
            });
        }
    }
}
