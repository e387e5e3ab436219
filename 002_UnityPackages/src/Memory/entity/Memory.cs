/*
 * A serializable memory record holding a title, cover and audio paths, story text, and a chip
 * count. Its Id, inherited from Bean, is the key that chips use as their GroupId.
 */
using System;
using Common.System.Base.Data.DB.Wrapper;

namespace Memory.entity
{
    [Serializable]
    public class Memory : Bean
    {
        private string _title;
        private string _coverPath;
        private string _textContent;
        private string _audioPath;
        private int _amountChips;

        /// <summary>
        /// 标题
        /// </summary>
        public string Title
        {
            get { return _title; }
            set { _title = value; }
        }

        /// <summary>
        /// 封面路径
        /// </summary>
        public string CoverPath
        {
            get { return _coverPath; }
            set { _coverPath = value; }
        }

        /// <summary>
        /// 回忆剧情
        /// </summary>
        public string TextContent
        {
            get { return _textContent; }
            set { _textContent = value; }
        }

        /// <summary>
        /// 音频路径
        /// </summary>
        public string AudioPath
        {
            get { return _audioPath; }
            set { _audioPath = value; }
        }

        /// <summary>
        /// 碎片数目
        /// </summary>
        public int AmountChips
        {
            // Valid chip positions run from 0 to AmountChips - 1; a value of 0 or less means no
            // chip can be collected.
            get { return _amountChips; }
            set { _amountChips = value; }
        }


        public override string ToString() {
            // This uses plain concatenation, so null fields print as empty.
            return "_title: " + _title + ", _coverPath: " + _coverPath + ", _textContent: " + _textContent +
                   ", _audioPath: " + _audioPath + ", " +
                   $"{"_amountChips"}: {_amountChips}";
        }
    }
}
