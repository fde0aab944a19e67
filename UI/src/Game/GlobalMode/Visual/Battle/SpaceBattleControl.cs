/*
 * Shows a battle effect for a battle entity: the public PlayBattle stores the entity, sets scale
 * and rotation, and hands the progress to the private overload. That overload hides the object
 * once progress reaches 0.2; otherwise it shows it, applies the x, y, z rotation fields and starts
 * the Battle state on every animator.
 */
using Client.Wrappers.Battles;
using UnityEngine;

namespace Game.GlobalMode.Visual.Battle
{
    public class SpaceBattleControl : MonoBehaviour
    {

        public const float LengthS = 12.0f;

        public BattleEntity Entity { get; private set; }

        public Animator[] Animators;

        public bool IsBattleInProgress;

        public void PlayBattle(BattleEntity entity, float yRotation, double progress)
        {
            if (uLogger.CanSendLog(uLogLevel.INFO)) uLogger.Log("Starting battle at " + entity.Id + " with progress " + progress, uLogLevel.INFO);

            Entity = entity;

            transform.localScale = new Vector3(10,10,10);
            transform.rotation = Quaternion.Euler(0, yRotation, 0);

            // The double progress is narrowed to float for the threshold test.
            PlayBattle((float) progress);
        }

        public float x;
        public float y;
        public float z;

        private void PlayBattle(float progress)
        {
            // Example: progress 0.35 hides the object and returns; 0.1 shows it and goes on to the
            // animators.
            if (progress >= 0.2f)
            {
                gameObject.SetActive(false);
                return;
            }

            gameObject.SetActive(true);

            // This rotation replaces the one set from yRotation in the public overload.
            transform.rotation = Quaternion.Euler(this.x, this.y, this.z);

            for (int i = 0; i < Animators.Length; i++)
            {
                Animators[i].enabled = true;
            }

            // The Battle state is restarted only while IsBattleInProgress is false; this class
            // never sets the flag itself.
            if (!IsBattleInProgress)
            {
                for (int i = 0; i < Animators.Length; i++)
                {
                    Animators[i].enabled = true;
                    Animators[i].Play("Battle");
                }
            }
        }
    }
}
