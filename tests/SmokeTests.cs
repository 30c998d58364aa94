using UnityEngine;
using Xunit;

public class SmokeTests
{
    [Fact]
    public void BootOpensScene1()
    {
        Play.Boot();
        Assert.Equal(1, Application.loadedLevel);
    }
}
