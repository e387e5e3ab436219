/*
 * Maps numeric animation ids to Animator state hashes in two tables. Ids from 100 up index the Bao
 * table with offset 100, and lower ids index the Aii table with offset 1. So id 1 is Aii's Idle
 * and id 100 is Bao's Angry. Ids outside a table give 0.
 */
using UnityEngine;

namespace Models.Utils
{
    public static class AnimationIds
    {
        public static int GetAnimHashCodeById(int id)
        {
            var isBao = id >= Bao.OffSet;
            var animArr = isBao ? Bao.AnimArr : Aii.AnimArr;
            var offSet = isBao ? Bao.OffSet : Aii.OffSet;
            // Out-of-range indexes, including id 0 or negative ids that land below Aii index 0,
            // throw here and are turned into 0, the hash that ModelAnimationController skips.
            try
            {
                return animArr[id - offSet];
            }
            catch
            {
                return 0;
            }
        }
        
        public static class Aii
        {
            /// <summary>
            /// Hashes are computed once, when the class is first used; Animator methods accept
            /// these hashes in place of state names.
            /// </summary>
            public static readonly int Idle = Animator.StringToHash("idle");
            public static readonly int RubbingEyes = Animator.StringToHash("rubbing_eyes");
            public static readonly int ShakeRight = Animator.StringToHash("shake_right");
            public static readonly int ShakeLeft = Animator.StringToHash("shake_left");
            public static readonly int Happy = Animator.StringToHash("happy");
            public static readonly int HoldArms = Animator.StringToHash("hold_arms");
            public static readonly int Yawn = Animator.StringToHash("yawn");
            public static readonly int TouchHead = Animator.StringToHash("touch_head");
            public static readonly int Shy = Animator.StringToHash("shy");
            public static readonly int Love = Animator.StringToHash("love");
            public static readonly int LiaoMei = Animator.StringToHash("liaomei");
            public static readonly int ScratchingHead = Animator.StringToHash("scratching_head");
            public static readonly int Think = Animator.StringToHash("think");
            public static readonly int FeelAwkward = Animator.StringToHash("feel_awkward");
            public static readonly int Dizziness = Animator.StringToHash("dizziness");

            /// <summary>
            /// Id of the first entry in AnimArr; ids 1 to 15 map to the 15 entries in order.
            /// </summary>
            internal static readonly int OffSet = 1;

            /// <summary>
            /// Order matters: an entry's id is its position plus OffSet, so inserting an entry in
            /// the middle renumbers every later id.
            /// </summary>
            internal static readonly int[] AnimArr =
            {
                Idle, RubbingEyes, ShakeRight, ShakeLeft, Happy,
                HoldArms, Yawn, TouchHead, Shy, Love,
                LiaoMei, ScratchingHead, Think, FeelAwkward, Dizziness
            };
        }

        public static class Bao
        {
            public static readonly int Angry = Animator.StringToHash("Emotion_Angry");
            public static readonly int Happy = Animator.StringToHash("Emotion_Happy");
            public static readonly int Sad = Animator.StringToHash("Emotion_Sad");
            public static readonly int Glitch = Animator.StringToHash("Emotion_Glitch");
            public static readonly int MoveShoulder = Animator.StringToHash("Movement_Shoulder");
            public static readonly int Reset = Animator.StringToHash("All_Clear");
            public static readonly int Bored = Animator.StringToHash("Emotion_Bored");
            public static readonly int HappyIntense = Animator.StringToHash("Emotion_HappyIntense");
            public static readonly int Question = Animator.StringToHash("Emotion_Question");
            public static readonly int Setting = Animator.StringToHash("Emotion_Setting");
            public static readonly int LevelUp = Animator.StringToHash("Emotion_Levelup");
            public static readonly int CurrentLevel = Animator.StringToHash("CurrentLevel");

            internal static readonly int OffSet = 100;

            /// <summary>
            /// Ids 100 to 112 map here in order; the last two entries are 0, so ids 111 and 112
            /// resolve to 0 just like out-of-range ids, and CurrentLevel has no id.
            /// </summary>
            internal static readonly int[] AnimArr =
            {
                Angry, Happy, Sad, Glitch, MoveShoulder,
                Reset, Bored, HappyIntense, Question, Setting,
                LevelUp, 0, 0
            };

            /// <summary>
            /// Under offset 100 these ids resolve to Happy, MoveShoulder, Reset, Bored and
            /// HappyIntense.
            /// </summary>
            public static readonly int[] RandomAnimIds =
            {
                101, 104, 105, 106, 107
            };
        }
    }
}
