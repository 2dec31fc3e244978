using Xunit;
public class Smoke { [Fact] public void Color() { var c = ShowWinUI.Utils.ColorHelper.ToColor("#80102030"); Assert.Equal(0x80, c.A); } }
