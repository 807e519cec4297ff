/*
 * Starts a Lua state with a resource-based file loader. After the base start-up, it parses
 * m_crcValue as an unsigned integer and calls the Lua global function Guess with it.
 */
using UnityEngine;
using LuaInterface;

public class GameCrc : LuaClient
{
    public string m_crcValue = string.Empty;

    private string str = "crc is";

    protected override LuaFileUtils InitLoader()
    {
        return new LuaResLoader();
    }

    protected override void CallMain() {
        base.CallMain();
        CallGuess();
	}

    void CallGuess() {
        // With the empty default, Parse throws FormatException, so m_crcValue has to be set before
        // CallMain runs.
        uint crcId = uint.Parse(m_crcValue,System.Globalization.NumberStyles.Number);

        LuaFunction l_fuc = luaState.GetFunction("Guess");

        l_fuc.BeginPCall();
        l_fuc.Push(crcId);
        l_fuc.PCall();
        l_fuc.EndPCall();
        l_fuc.Dispose();
        l_fuc = null;
    }
}
