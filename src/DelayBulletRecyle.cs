/*
 * Releases a bullet to the bullet pool a moment after a hit, so it can still touch what is around it.
 */
using System.Collections;
using UnityEngine;

public class DelayBulletRecyle : MonoBehaviour
{
    private const float DELAY = 0.1f;

    public static DelayBulletRecyle Get(UbhBullet p_bullet)
    {
        DelayBulletRecyle recyle = p_bullet.GetComponent<DelayBulletRecyle>();
        if (recyle == null)
        {
            recyle = p_bullet.gameObject.AddComponent<DelayBulletRecyle>();
        }
        recyle.StopAllCoroutines();
        recyle.StartCoroutine(recyle.Recyle(p_bullet));
        return recyle;
    }

    IEnumerator Recyle(UbhBullet p_bullet)
    {
        yield return new WaitForSeconds(DELAY);
        UbhObjectPool.instance.ReleaseBullet(p_bullet);
    }
}
