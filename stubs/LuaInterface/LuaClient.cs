// Stand-in for the ToLua LuaInterface types GameCrc uses (LuaClient, LuaState, LuaFunction, LuaFileUtils, LuaResLoader). There is no Lua engine: the client starts nothing by itself, and nothing here calls Init.
using UnityEngine;

namespace LuaInterface
{
    public class LuaFileUtils
    {
    }

    public class LuaResLoader : LuaFileUtils
    {
    }

    public class LuaFunction
    {
        public void BeginPCall()
        {
        }

        public void Push(uint value)
        {
        }

        public void PCall()
        {
        }

        public void EndPCall()
        {
        }

        public void Dispose()
        {
        }
    }

    public class LuaState
    {
        public LuaFunction GetFunction(string name)
        {
            return new LuaFunction();
        }
    }

    public class LuaClient : MonoBehaviour
    {
        protected LuaState luaState;

        protected virtual LuaFileUtils InitLoader()
        {
            return new LuaFileUtils();
        }

        protected virtual void CallMain()
        {
        }
    }
}
