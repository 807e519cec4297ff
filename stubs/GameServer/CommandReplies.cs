// Stand-in for the game's server: the reply to each protobuf command the game sends.
using System;
using bj;
using Network;
using ProtoBuf;
using pvp;

namespace GameServer
{
    /// <summary>
    /// Builds, for each command the game sends, a reply of the command's response type. The reply
    /// carries back what the request gives it (activity type, package) and the activities as
    /// activities.txt sets them; everything else keeps its empty value.
    /// </summary>
    public static class CommandReplies
    {
        /// <summary>
        /// The reply to command cmd with request body body; null for an unknown command or a body
        /// that is not the command's request.
        /// </summary>
        public static IExtensible Reply(uint cmd, byte[] body)
        {
            switch (cmd)
            {
                case 1001:
                    if (Read<CSRandNameReq>(body) == null)
                    {
                        return null;
                    }
                    CSRandNameRes randName = new CSRandNameRes();
                    randName.Name = PlayerRecord.SuggestName();
                    return randName;
                case 1007:
                    CSQueryRankReq rankReq = Read<CSQueryRankReq>(body);
                    if (rankReq == null)
                    {
                        return null;
                    }
                    // Every ranking (the ladder, the rank activity) holds the one player.
                    CSQueryRankRes rank = new CSQueryRankRes();
                    rank.my_rank = new RankInfo();
                    rank.my_rank.name = PlayerRecord.Name;
                    rank.my_rank.score = PlayerRecord.PvpScore;
                    rank.my_rank.rank = PlayerRecord.PvpRank;
                    if (rank.my_rank.rank > 0 && rankReq.start <= rank.my_rank.rank && rank.my_rank.rank <= rankReq.end)
                    {
                        rank.query_rank_list.Add(rank.my_rank);
                    }
                    return rank;
                case 1011:
                    CSUploadCheatInfoReq cheatReq = Read<CSUploadCheatInfoReq>(body);
                    return cheatReq == null ? null : Match(cheatReq);
                case 1013:
                    CSEndFightReq fightReq = Read<CSEndFightReq>(body);
                    if (fightReq == null)
                    {
                        return null;
                    }
                    CSEndFightRes fight = new CSEndFightRes();
                    fight.score = PlayerRecord.PostFight(fightReq.is_victory);
                    fight.total_score = PlayerRecord.PvpScore;
                    return fight;
                case 1015:
                    if (Read<GetServerTimeReq>(body) == null)
                    {
                        return null;
                    }
                    GetServerTimeRes time = new GetServerTimeRes();
                    time.cur_timestamp_ins = (uint)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
                    return time;
                case 1019:
                    CSGetActiveInfoReq infoReq = Read<CSGetActiveInfoReq>(body);
                    if (infoReq == null)
                    {
                        return null;
                    }
                    // The asked activity (2 PVP rank, 1 collection) as activities.txt sets it.
                    string activity = infoReq.active_type == (int)EnmActiveType.EnmActiveCollect ? "collect" : "pvp_rank";
                    CSGetActiveInfoRes info = new CSGetActiveInfoRes();
                    info.active_type = infoReq.active_type;
                    info.newest_active_id = ServerSetting.ReadActivity(activity + "_id");
                    info.pvp_rank_info = new PvpRankActiveInfo();
                    info.pvp_rank_info.state = ServerSetting.ReadActivity("pvp_rank_state");
                    info.collect_info = new CollectActiveInfo();
                    info.collect_info.state = ServerSetting.ReadActivity("collect_state");
                    return info;
                case 1021:
                    if (Read<CSActiveControlReq>(body) == null)
                    {
                        return null;
                    }
                    CSActiveControlRes control = new CSActiveControlRes();
                    control.RetCode = ServerSetting.ReadActivity("spring") == 1 ? 0 : 1;
                    return control;
                case 1023:
                    return Read<CSUploadUserPhoneReq>(body) == null ? null : new CSUploadUserPhoneRes();
                case 1025:
                    if (Read<CSGetActiveRewardReq>(body) == null)
                    {
                        return null;
                    }
                    // The rank activity's rewards as activities.txt lists them, at the player's place.
                    CSGetActiveRewardRes reward = new CSGetActiveRewardRes();
                    reward.rank_num = PlayerRecord.PvpRank;
                    reward.reward_list.AddRange(ServerSetting.ReadRewards("pvp_rank_reward"));
                    return reward;
                case 100008:
                    RMBSynPackgeReq synReq = Read<RMBSynPackgeReq>(body);
                    if (synReq == null)
                    {
                        return null;
                    }
                    // No payment is ever confirmed here, as the billing stand-in answers unpaid.
                    RMBSynPackgeRes syn = new RMBSynPackgeRes();
                    syn.packge_info = synReq.packge_info;
                    syn.status = 1;
                    return syn;
                case 100012:
                    RMBPaySuccessReq payReq = Read<RMBPaySuccessReq>(body);
                    if (payReq == null)
                    {
                        return null;
                    }
                    RMBPaySuccessRes pay = new RMBPaySuccessRes();
                    pay.packge_info = payReq.packge_info;
                    pay.status = 1;
                    return pay;
                case 100026:
                    QueryPackgeBuyNumReq numReq = Read<QueryPackgeBuyNumReq>(body);
                    if (numReq == null)
                    {
                        return null;
                    }
                    QueryPackgeBuyNumRes num = new QueryPackgeBuyNumRes();
                    PackgeInfo package = new PackgeInfo();
                    package.packge_ID = (uint)numReq.packge_id;
                    num.packge_info_list.Add(package);
                    return num;
                case 100034:
                    return Read<GetGunDebrisReq>(body) == null ? null : new GetGunDebrisRes();
                default:
                    return null;
            }
        }

        /// <summary>
        /// A plain match built from the player's values: a coefficient match of five robots (two
        /// partners, three rivals, as the PVP level data orders them) as strong as the player, at
        /// the player's level, with the robot AI row 1 and robot weapon 2001 of the game's tables.
        /// </summary>
        private static CSUploadCheatInfoRes Match(CSUploadCheatInfoReq req)
        {
            CSUploadCheatInfoRes match = new CSUploadCheatInfoRes();
            match.is_coe_match = true;
            for (int i = 1; i <= 5; i++)
            {
                MatchAiInfo ai = new MatchAiInfo();
                ai.name = "Fighter" + i;
                ai.hp = 1;
                ai.defend = 1;
                ai.hurt = 1;
                ai.level = req.level;
                ai.ai_ID = 1;
                ai.weapon_id = 2001;
                match.ai_list.Add(ai);
            }
            return match;
        }

        /// <summary>
        /// An empty body is a request without fields; PackCodec answers null for no data.
        /// </summary>
        private static T Read<T>(byte[] body) where T : class, new()
        {
            if (body.Length == 0)
            {
                return new T();
            }
            return PackCodec.Deserialize<T>(body);
        }
    }
}
