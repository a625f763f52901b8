using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.ConfigDataLoader;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.LogicData;

namespace Quaterex.ProjectM.CommonUtility
{
    public static class PMCommonUtility
    {
        /// <summary>
        /// Plays the sound of that id in SoundPathTable; an id not in the table plays nothing.
        /// </summary>
        public static void PlaySoundWithID(string soundId)
        {
            ConfSoundPathTable sound = (LogicDataHelper.ConfigDataLoader as ClientConfigDataLoader).GetSoundPathWithId(soundId);
            if (sound != null)
            {
                AudioManager.Instance.PlaySound(sound.Value);
            }
        }

        /// <summary>
        /// Plays the music of that id in SoundPathTable; an id not in the table changes nothing.
        /// </summary>
        public static void PlayBackgroundMusicWithID(string musicId)
        {
            ConfSoundPathTable music = (LogicDataHelper.ConfigDataLoader as ClientConfigDataLoader).GetSoundPathWithId(musicId);
            if (music != null)
            {
                AudioManager.Instance.PlayBackGroundMusic(music.Value);
            }
        }
    }
}
