/*
 * Gold gains with flying coins: in a level the gain goes to LevelManager and coins fly to the game
 * view's gold counter; in the menus it goes to the saved gold and coins fly to the main view's.
 * Coins are pooled per target view and come back when their flight completes, in launch order.
 */
using System.Collections.Generic;
using UnityEngine;
using BigNumber;

public class GoldAnimation : MonoBehaviour
{
    private static GoldAnimation _instance;
    public static GoldAnimation Instance { get { return _instance; } }

    public Transform target_mainView;
    public Transform target_gameView;

    private float _flyTime = 0.5f;
    private List<GameObject>[] _pools = { new List<GameObject>(), new List<GameObject>() };
    private Queue<GameObject>[] _flying = { new Queue<GameObject>(), new Queue<GameObject>() };

    void Awake()
    {
        _instance = this;
    }

    public void CreateGold(Vector3 p_pos, BigInteger p_count, int p_coins = 3)
    {
        LevelManager.Instance.AddGold(p_count);
        Fly(GoldPoolView.GameView, p_pos, target_gameView, p_coins);
    }

    public void CreatedGold_MainView(BigInteger p_count)
    {
        GameData data = GameDataManager.Instance.gameData;
        data.GOLD_COUNT = (new BigInteger(data.GOLD_COUNT) + p_count).ToString();
        GameDataManager.Instance.Save();
        Fly(GoldPoolView.MainView, Vector3.zero, target_mainView, 3);
    }

    private void Fly(GoldPoolView p_view, Vector3 p_pos, Transform p_target, int p_coins)
    {
        List<GameObject> pool = _pools[(int)p_view];
        for (int i = 0; i < p_coins; i++)
        {
            GameObject coin;
            if (pool.Count > 0)
            {
                coin = pool[0];
                pool.RemoveAt(0);
                coin.SetActive(true);
            }
            else
            {
                coin = Instantiate(Resources.Load("Effect/Gold")) as GameObject;
                coin.transform.parent = transform;
            }
            coin.transform.position = p_pos + new Vector3(Random.Range(-0.3f, 0.3f), Random.Range(-0.3f, 0.3f), 0f);
            _flying[(int)p_view].Enqueue(coin);
            iTween.MoveTo(coin, iTween.Hash("position", p_target.position, "time", _flyTime,
                "oncomplete", p_view == GoldPoolView.MainView ? "MainCoinArrived" : "GameCoinArrived", "oncompletetarget", gameObject));
        }
    }

    void MainCoinArrived()
    {
        Recycle(GoldPoolView.MainView);
    }

    void GameCoinArrived()
    {
        Recycle(GoldPoolView.GameView);
    }

    private void Recycle(GoldPoolView p_view)
    {
        GameObject coin = _flying[(int)p_view].Dequeue();
        coin.SetActive(false);
        _pools[(int)p_view].Add(coin);
    }
}
