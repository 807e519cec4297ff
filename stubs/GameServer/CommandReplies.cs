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
                    return Read<CSRandNameReq>(body) == null ? null : new CSRandNameRes();
                case 1007:
                    if (Read<CSQueryRankReq>(body) == null)
                    {
                        return null;
                    }
                    CSQueryRankRes rank = new CSQueryRankRes();
                    rank.my_rank = new RankInfo();
                    return rank;
                case 1013:
                    return Read<CSEndFightReq>(body) == null ? null : new CSEndFightRes();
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
                    return Read<CSGetActiveRewardReq>(body) == null ? null : new CSGetActiveRewardRes();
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
