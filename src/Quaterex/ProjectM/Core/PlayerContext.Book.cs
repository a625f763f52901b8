using System;
using System.Collections.Generic;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.Protocol;

namespace Quaterex.ProjectM.Core
{
    /// <summary>
    /// The Book area: the gallery request and its ack, and the book's entries from the design tables.
    /// </summary>
    public partial class PlayerContext
    {
        private void RegisterBookHandlers()
        {
            Register<GalleryInfoAck>(msg => Raise(EventOnGalleryInfoAck, msg));
        }

        public event Action<GalleryInfoAck> EventOnGalleryInfoAck;

        public void OnGalleryInfoReq()
        {
            Send(new GalleryInfoReq());
        }

        private List<ConfCardInfo> _allCardInfoList;
        private List<ConfKongfu> _allKongfuInfoList;
        private List<ConfEquip> _allEquipInfoList;

        /// <summary>
        /// Every card of the card table, in book order (by id).
        /// </summary>
        public List<ConfCardInfo> AllCardInfoList
        {
            get
            {
                if (_allCardInfoList == null)
                {
                    _allCardInfoList = new List<ConfCardInfo>(LogicDataHelper.ConfigDataLoader.GetCardInfoMap().Values);
                    _allCardInfoList.Sort((a, b) => a.CardId.CompareTo(b.CardId));
                }
                return _allCardInfoList;
            }
        }

        /// <summary>
        /// Every kongfu of the kongfu table, in book order (BookSort, then id).
        /// </summary>
        public List<ConfKongfu> AllKongfuInfoList
        {
            get
            {
                if (_allKongfuInfoList == null)
                {
                    _allKongfuInfoList = new List<ConfKongfu>(LogicDataHelper.ConfigDataLoader.GetKongfuMap().Values);
                    _allKongfuInfoList.Sort((a, b) => a.BookSort != b.BookSort ? a.BookSort.CompareTo(b.BookSort) : a.ID.CompareTo(b.ID));
                }
                return _allKongfuInfoList;
            }
        }

        /// <summary>
        /// Every equipment of the equipment table, in book order (BookSort, then id).
        /// </summary>
        public List<ConfEquip> AllEquipInfoList
        {
            get
            {
                if (_allEquipInfoList == null)
                {
                    _allEquipInfoList = new List<ConfEquip>(LogicDataHelper.ConfigDataLoader.GetEquipMap().Values);
                    _allEquipInfoList.Sort((a, b) => a.BookSort != b.BookSort ? a.BookSort.CompareTo(b.BookSort) : a.ID.CompareTo(b.ID));
                }
                return _allEquipInfoList;
            }
        }
    }
}
