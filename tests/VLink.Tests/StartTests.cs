using FenvoVel;
using Xunit;

namespace VLink.Tests
{
    public class StartTests
    {
        [Fact]
        public void UnregisteredCopyStartsAsTheDemoWithEveryDeviceSimulated()
        {
            PubData.DebugEn.bHart = PubData.DebugEn.bPresGen = false;
            global::VLink.VLink form = Dialogs.StartDemo();
            try
            {
                Assert.True(PubData.DebugEn.bHart && PubData.DebugEn.bPresGen && PubData.DebugEn.bTempBox && PubData.DebugEn.bAmmeter && PubData.DebugEn.bCtrlBoard);
                Assert.EndsWith("【仿真模式】", form.Text);
            }
            finally
            {
                form.Dispose();
            }
        }
    }
}
