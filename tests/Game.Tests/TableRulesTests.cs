using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// Table rules the game relies on: a table it cannot find answers "-1" to every lookup,
// short rows answer "-1" for the missing cells,
// a repeated id is logged and the first row kept, text ids are looked up in MultiLanguage.
public class TableRulesTests
{
    [Fact]
    public void MissingCellsAnswerMinusOneRepeatedIdsKeepTheFirstAndTextsFollowTheLanguage()
    {
        List<string> errors = new List<string>();
        Application.LogCallback onLog = (text, stack, type) =>
        {
            if (type == LogType.Error)
            {
                errors.Add(text);
            }
        };
        Application.logMessageReceived += onLog;
        CSVReader table;
        try
        {
            table = new CSVReader("Rules", "Rules table\nid#count#text\n1#5#1\n1#6#2\n2#7\n3##2");
        }
        finally
        {
            Application.logMessageReceived -= onLog;
        }

        // The repeated id 1 is logged once and its first row answers.
        Assert.Single(errors);
        Assert.Contains("Rules", errors[0]);
        Assert.Equal(5, table.getIntById("1", "count"));
        // A short row and an empty cell answer -1 as a missing table does.
        Assert.Equal("-1", table.getById("2", "text"));
        Assert.Equal(-1, table.getIntById("3", "count"));
        Assert.Empty(table.getArrayById("2", "text"));
        CSVReader none = ConfigManager.GetCsvData("NoSuchTable");
        Assert.Equal(0, none.num());
        Assert.Equal("-1", none.getById("1", "count"));
        Assert.Equal(-1, none.getIntById("1", "count"));

        // Text cells hold MultiLanguage ids, read in the game's language.
        GameDefine.LANGUAGE language = GameDefine.GAME_LANGUAGE;
        try
        {
            GameDefine.GAME_LANGUAGE = GameDefine.LANGUAGE.L_CHINESE;
            Assert.Equal("确定", table.getMultiLanById("1", "text"));
            GameDefine.GAME_LANGUAGE = GameDefine.LANGUAGE.L_ENGLISH;
            Assert.Equal("Cancel", table.getMultiLanById("3", "text"));
            Assert.Equal("-1", table.getMultiLanById("2", "text"));
        }
        finally
        {
            GameDefine.GAME_LANGUAGE = language;
        }
    }
}
