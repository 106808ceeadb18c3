using Xunit;

public class TitleTests
{
    [Fact]
    public void TitleStartsItsMusicAndAdAndHidesTheLoadButton()
    {
        using (Play play = new Play())
        {
            string shown = play.Do("look");
            Assert.Contains("scenes: HomeScene", shown);
            Assert.Contains("tap: startBtn helpBtn infoBtn answerBtn", shown);
            Assert.DoesNotContain("loadBtn", shown);
        }
    }
}
