/*
 * When shot, restores Player.lifeValue to 100, announces it with a message and sound, then
 * destroys itself.
 */
using UnityEngine;

public class Medical : MonoBehaviour
{
		public void ApplyDamage ()
		{
        Messenger<string, int>.Broadcast("showKillEnemyMsg", string.Empty, 3);
        Player.lifeValue = 100;
        Messenger.Broadcast("DrinkMedkitSound");
        Messenger.Broadcast("updatePlayData");
        Destroy(gameObject);
    }
}
