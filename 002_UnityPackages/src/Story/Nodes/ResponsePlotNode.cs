/*
 * Plot node of the response kind, carrying an experience score and a sound name; Sound resolves
 * the clip through the section on every read.
 */
using UnityEngine;

namespace Story.Nodes
{
    public class ResponsePlotNode : PlotNode
    {
        public override int Type => TYPE_PASSIVE_RESPONSE;

        private int _score;

        public int Score
        {
            get => _score;
            set => _score = value;
        }

        private string _soundName;

        public string SoundName
        {
            get => _soundName;
            set => _soundName = value;
        }

        public AudioClip Sound => _section.GetAudio(_soundName);

        public ResponsePlotNode(StorySection section) : base(section)
        {
        }
    }
}
