using System.Globalization;
using Xunit;

// Config tables are read from Resources/ through the game's own ConfigManager and CSVReader.
public class ConfigTableTests
{
    [Fact]
    public void TableSkipsDescriptionLineAndKeysColumnsByLineOne()
    {
        CSVReader table = ConfigManager.GetCsvData("BuffConfig");

        Assert.Same(table, BuffConfig.Instance());
        Assert.True(table.num() > 0);
        Assert.Equal("1", table.get(0, "id"));
        Assert.Equal(50, table.getIntById("1", "buff_damage"));
        Assert.Equal(0.3f, table.getFloatById("1", "probability"), 3);
        Assert.Equal("-1", table.getById("no such id", "buff_damage"));
    }

    [Fact]
    public void TableDecimalsReadAlikeOnACommaDecimalLocale()
    {
        // The tables write 0.3; a device set to German (0,3) reads the same numbers.
        CultureInfo device = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            Assert.Equal(",", CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
            CSVReader table = ConfigManager.GetCsvData("BuffConfig");
            Assert.Equal(0.3f, table.getFloatById("1", "probability"), 3);
            Assert.Equal(0.3f, table.getFloat(0, "probability"), 3);
        }
        finally
        {
            CultureInfo.CurrentCulture = device;
        }
    }
}
