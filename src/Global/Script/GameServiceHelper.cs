/*
 * Gives scenes a single point, through the static instance set in Awake, for sign-in,
 * leaderboards, scores, the store page and purchases; Start signs in and starts the store once,
 * and the other methods forward to the two helpers it owns.
 */
using UnityEngine;

/// <summary>
/// 游戏服务: 登录, 排行榜, 商店页面, 内购
/// </summary>
public class GameServiceHelper : MonoBehaviour
{
    public const string STORE_PAGE_URL = "https://play.google.com/store/apps/details?id=PACKAGE_NAME_PLACEHOLDER";

    public static GameServiceHelper instance;

    private ILTGameService m_gameService = new GooglePlayGameService();
    private StoreManager m_storeManager = new StoreManager();

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        m_gameService.Login(null, null);
        m_storeManager.Init();
    }

    public void ShowLeaderBoard()
    {
        // When not signed in, it signs in first and opens the leaderboard only if that succeeds.
        if (!m_gameService.ShowLeaderBoard())
        {
            m_gameService.Login(() => m_gameService.ShowLeaderBoard(), null);
        }
    }

    public void PostScore(int score)
    {
        m_gameService.PostScore(score);
    }

    public void Share()
    {
        Application.OpenURL(STORE_PAGE_URL);
    }

    public void BuyItem(string productId)
    {
        m_storeManager.BuyProduct(productId);
    }

    public void restoreBuy()
    {
        m_storeManager.RestorePurchases();
    }
}
