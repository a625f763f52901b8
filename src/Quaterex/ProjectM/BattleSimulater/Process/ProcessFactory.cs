/*
 * Maps a FightProcessType to a new process object for the given owner and source. The effect name
 * is passed on only for CastingEffect and FallingObjectEffect, which look their data up by it; the
 * other types ignore it. Delay and any type without a case return null, so callers must check the
 * result before calling SetupBeforeStart or OnStart.
 */
using Quaterex.ProjectM.BattleSimulater.FightActorNs;
using Quaterex.ProjectM.Config;

namespace Quaterex.ProjectM.BattleSimulater.Process
{
	public static class ProcessFactory
	{
		public static ProcessBase CreateProcess(FightActor owner, ProcessSource source,
			FightProcessType processType, string effect = null)
		{
			switch (processType)
			{
				case FightProcessType.Slash:
					return new ProcessSlash(owner, source);
				case FightProcessType.SlashCritical:
					return new ProcessSlashCritical(owner, source);
				case FightProcessType.SlashTwice:
					return new ProcessSlashTwice(owner, source);
				case FightProcessType.Shoot:
					return new ProcessShoot(owner, source);
				case FightProcessType.ShootCritical:
					return new ProcessShootCritical(owner, source);
				case FightProcessType.Charge:
					return new ProcessCharge(owner, source);
				case FightProcessType.Sing:
					return new ProcessSing(owner, source);
				case FightProcessType.Delay:
					// Delay has no process class, so it falls through to return null.
					break;
				case FightProcessType.Heal:
					return new ProcessHeal(owner, source);
				case FightProcessType.FlyObject:
					return new ProcessFlyObject(owner, source);
                case FightProcessType.CastMagic:
                    return new ProcessCastMagic(owner, source);
                case FightProcessType.MultiSlash:
                    return new ProcessMultiSlash(owner, source);
                case FightProcessType.ShootToSky:
                    return new ProcessShootToSky(owner, source);
                case FightProcessType.CastingEffect:
                    return new ProcessCastingEffect(owner, source, effect);
				case FightProcessType.FallingObjectEffect:
					return new ProcessFallingObjectEffect(owner, source, effect);
				case FightProcessType.PowerMeleeAttack:
					return new ProcessPowerMeleeAttack(owner, source);
				case FightProcessType.PowerRangeAttack:
					return new ProcessPowerRangeAttack(owner, source);
				default:
					break;
			}

			return null;
		}
	}
}
