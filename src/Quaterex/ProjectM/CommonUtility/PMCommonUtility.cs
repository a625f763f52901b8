using Quaterex.ProjectM.Config;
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
            ConfSoundPathTable sound = LogicDataHelper.ConfigDataLoader.GetSoundPathWithId(soundId);
            if (sound != null)
            {
                AudioManager.Instance.PlaySound(sound.Value);
            }
        }

        /// <summary>
        /// Plays the music of that id in SoundPathTable as the background music; an id not in the
        /// table leaves the music as it is.
        /// </summary>
        public static void PlayBackgroundMusicWithID(string musicId)
        {
            ConfSoundPathTable music = LogicDataHelper.ConfigDataLoader.GetSoundPathWithId(musicId);
            if (music != null)
            {
                AudioManager.Instance.PlayBackGroundMusic(music.Value);
            }
        }
    }
}
