using System;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using Xunit;

// The start as a user meets it. The built program (Game.dll beside the tests) is run twice
// on one save folder with the README's typed commands: title (warning screen, agreement prompt,
// accept, tap) -> `loading` -> main menu. The first run creates the new player's save, the second
// run loads it.
public class StartTests
{
    private const string Toggle = "TitleMain/TitleCanvas/MainPanel/Toggle";
    private const string Menu = "MainCanvas/MainMenu/";
    private const string Gold = "TopCanvas/PanelTop/Gold/TextGold";

    private static string Run(string saveFolder, string commands)
    {
        ProcessStartInfo info = new ProcessStartInfo("dotnet");
        info.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Game.dll"));
        info.WorkingDirectory = AppContext.BaseDirectory;
        info.Environment["GAME_DATA_DIR"] = saveFolder;
        info.RedirectStandardInput = true;
        info.RedirectStandardOutput = true;
        info.RedirectStandardError = true;
        info.UseShellExecute = false;
        using (Process p = Process.Start(info))
        {
            Task<string> error = p.StandardError.ReadToEndAsync();
            p.StandardInput.Write(commands.Replace("; ", "\n") + "\n");
            p.StandardInput.Close();
            string output = p.StandardOutput.ReadToEnd();
            Assert.True(p.WaitForExit(120000), "the program did not end");
            // Exit code 1: an exception was printed from the game's code.
            Assert.True(p.ExitCode == 0, output + error.Result);
            return output;
        }
    }

    private static string Save(string saveFolder)
    {
        return File.ReadAllText(Path.Combine(saveFolder, "playerprefs.txt"));
    }

    [Fact]
    public void FirstRunCreatesTheSaveAndSecondRunLoadsIt()
    {
        string save = TestPaths.NewSaveFolder();

        // First run: the warning screen for 5.5 s, then the agreement prompt; a tap before accepting stays
        // on the title; accepting and a tap go through `loading` to the main menu.
        string first = Run(save, "wait 5; show TitleMain/WarnCanvas; wait 1; show TitleMain/WarnCanvas; show TitleMain/UserInstructions; tap; wait 1; scene; "
            + "click " + Toggle + "; wait 1.5; tap; frames 2; scene; wait 4; scene; "
            + "show " + Menu + "VersionText; show " + Menu + "AboutPanel/bg/aboutInfo; show " + Gold + "; quit");
        int warn = first.IndexOf("WarnCanvas (active)");
        Assert.True(warn >= 0 && first.IndexOf("WarnCanvas (inactive)") > warn, first);
        Assert.Contains("UserInstructions (active)", first);
        int title = first.IndexOf("scene TitleScene");
        int loading = first.IndexOf("scene loading");
        Assert.True(title >= 0 && loading > title && first.IndexOf("scene MenuScene") > loading, first);
        Assert.Contains("VersionText (active): Text \"" + FunctionSwitch.VERSION + "\"", first);
        Assert.Contains("User: 100000001", first);
        Assert.Contains("TextGold (active): Text \"0\"", first);
        string created = Save(save);
        Assert.Contains("i\tFirstgame\t1\n", created);
        Assert.Contains("i\tMiguMag_agree\t1\n", created);
        Assert.Contains("i\tPlayerInfo_m_GoldMoney\t0\n", created);

        // The player ends the first run with gold in the save; the second run loads that save
        // (a new player's defaults would show 0) and a tap alone starts the game.
        File.WriteAllText(Path.Combine(save, "playerprefs.txt"),
            created.Replace("i\tPlayerInfo_m_GoldMoney\t0\n", "i\tPlayerInfo_m_GoldMoney\t1234\n"));
        string second = Run(save, "wait 6; tap; wait 4; scene; show " + Gold + "; quit");
        Assert.Contains("scene MenuScene", second);
        Assert.Contains("TextGold (active): Text \"1234\"", second);
        Assert.Contains("i\tPlayerInfo_m_GoldMoney\t1234\n", Save(save));
    }
}
