// Options, language and the common dialogs (issue 15).
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class OptionsTests : LogWatch
    {
        static T Shown<T>(string root) where T : Component => Engine.Find(root + "(Clone)/Dialog")?.GetComponent<T>();

        [Fact]
        public void Alert_ShowsTextsAndRunsOkOnce()
        {
            TestGame.Start();
            int ok = 0, closed = 0;
            AppManager.ShowAlert("Title", "Message", () => ok++, () => closed++);
            DialogAlert alert = Shown<DialogAlert>("DialogAlert");
            Assert.Equal("Message", alert.mDescription.text);
            Assert.Equal("OK", alert.btnOkText.text);
            Assert.Same(FontManager.Instance.fontGenerals[(int)FontType.ChaleOne], alert.mTitle.font);
            TestGame.Input("tap DialogAlert(Clone)/Dialog/Ok", "frames 40");
            Assert.Equal(1, ok);
            Assert.Equal(0, closed);
            Assert.Null(Engine.Find("DialogAlert(Clone)"));
            Assert.Null(AppManager.mCurrentActiveDialog);
            Assert.Empty(exceptions);
        }

        [Fact]
        public void YesNo_NoAndCloseRunTheirOwnCallbacks()
        {
            TestGame.Start();
            string answer = null;
            AppManager.ShowYesNo("T", "Sure?", () => answer = "yes", () => answer = "no", () => answer = "close");
            Assert.Equal(GameText.Instance.TEXT_DIALOG_YES, Shown<DialogYesNo>("DialogYesNo").btnYesText.text);
            TestGame.Input("tap DialogYesNo(Clone)/Dialog/No", "frames 40");
            Assert.Equal("no", answer);
            AppManager.ShowYesNoSmall("T", "Sure?", () => answer = "yes", () => answer = "no", () => answer = "close");
            TestGame.Input("tap DialogYesNoSmall(Clone)/Dialog/Close", "frames 40");
            Assert.Equal("close", answer);
            Assert.Null(Engine.Find("DialogYesNoSmall(Clone)"));
        }
    }
}
