/*
 * Sends a time request and protobuf command 1015 through HttpUtility to the server the class
 * fixture provides, then checks both replies.
 */
using System;
using bj;
using Network;
using UnityEngine;
using Xunit;

// The game's own HttpUtility reaches the game server stand-in for the time and a protobuf command.
public class ServerTests : IClassFixture<GameServerFixture>
{
    [Fact]
    public void ServerTimeAndProtobufCommandComeBackThroughHttpUtility()
    {
        UnityEngine.Main.ResetWorld();
        long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();

        object time = null;
        // A null reply becomes "null" and a null body becomes an empty array, so the frame loop
        // still ends and the asserts fail instead.
        HttpUtility.Instance.HttpRequestTime(5, false, false, o => time = o ?? "null");
        uint replyCmd = 0;
        byte[] replyBody = null;
        HttpUtility.Instance.HttpRequest(5, false, false, 1015, new GetServerTimeReq(), (cmd, body) => { replyCmd = cmd; replyBody = body ?? new byte[0]; });
        FreshGame.RunFramesUntil(() => time != null && replyBody != null);

        // Both times must fall within 60 seconds of the test's clock.
        Assert.InRange(long.Parse((string)time), now - 60, now + 60);
        Assert.Equal(1015u, replyCmd);
        GetServerTimeRes res = PackCodec.Deserialize<GetServerTimeRes>(replyBody);
        Assert.InRange((long)res.cur_timestamp_ins, now - 60, now + 60);
    }
}
