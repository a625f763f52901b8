using System.Collections.Generic;
using Quaterex.ProjectM.Protocol;

namespace Quaterex.ProjectM.BattleSimulater
{
    /// <summary>
    /// What a battle records to be re-run.
    /// </summary>
    public class BattleSimCtx
    {
        public int RandomSeed;
    }

    /// <summary>
    /// One player input, run at the battle time Time (ms). The parameters, by type:
    /// WaveStartDelayStop: none; ActorMove2Grid: actor id, line; ActorMove2Location: actor id, x, y;
    /// ActorAttack: actor id, target actor id; ActorCastSkill: ball colour (ProfessionType);
    /// PickUpFlySkillBall: ball colour; ChangeAutoFightState: 1 on, 0 off.
    /// </summary>
    public class PlayerInputCmd
    {
        public int Time;
        public PlayerInputCmdType CmdType;
        public List<int> ParamList = new List<int>();

        public PlayerInputCmd(PlayerInputCmdType cmdType, params int[] paramList)
        {
            CmdType = cmdType;
            ParamList.AddRange(paramList);
        }

        public int GetParam(int index)
        {
            return index < ParamList.Count ? ParamList[index] : 0;
        }

        public ProPlayerInputCmd ToProto()
        {
            ProPlayerInputCmd proCmd = new ProPlayerInputCmd();
            proCmd.Time = Time;
            proCmd.CmdType = (int)CmdType;
            proCmd.ParamList.AddRange(ParamList);
            return proCmd;
        }

        public static PlayerInputCmd FromProto(ProPlayerInputCmd proCmd)
        {
            PlayerInputCmd cmd = new PlayerInputCmd((PlayerInputCmdType)proCmd.CmdType, proCmd.ParamList.ToArray());
            cmd.Time = proCmd.Time;
            return cmd;
        }
    }

    /// <summary>
    /// A step of a tutorial battle's script, handed to the tutorial listener. Nothing reads its
    /// members yet.
    /// </summary>
    public class UserGuidePveBattleScriptItem
    {
    }
}
