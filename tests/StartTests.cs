/*
 * Starts the host, prints the scene and UI tree with a Shell's show command, checks the login
 * page's fields, then waits and checks that the language table translates Btn_Back.
 */
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class StartTests
{
    [Fact]
    public void BootsIntoTheLoginScene()
    {
        Host.Start();
        var output = new StringWriter();
        new Shell(output).Run("show");
        Assert.StartsWith("scene Login", output.ToString());
        Assert.Contains("Canvas/LandUI/PageLand/UserName [input: \"\"]", output.ToString());
        Assert.Contains("Canvas/LandUI/PageLand/LandBtn [button]", output.ToString());
        new Shell(output).Run("wait 5");
        Assert.Equal("Back", Multilingual.GetLanguage("Btn_Back"));
    }
}
