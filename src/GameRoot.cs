/*
 * Bootstraps the game. Awake registers the scene managers and a new SpriteManager with
 * EasyInjector. Start then runs setup in dependency order.
 */
using UnityEngine;

public class GameRoot : MonoBehaviour
{
    [SerializeField]
    private ConfigManager cfgMgr;
    [SerializeField]
    private GameData gameData;
    [SerializeField]
    private GameLogic gameLogic;
    [SerializeField]
    private EffectManager effMgr;

    private SpriteManager spriteMgr;

    private void Awake()
    {
        EasyInjector.Instance.AddInject(cfgMgr);
        EasyInjector.Instance.AddInject(gameData);
        EasyInjector.Instance.AddInject(gameLogic);
        EasyInjector.Instance.AddInject(effMgr);

        spriteMgr = new SpriteManager();
        EasyInjector.Instance.AddInject(spriteMgr);
    }

    // Start is called before the first frame update
    void Start()
    {
        // Config must load before GameData and EffectManager read tables, and GameInitial must
        // seed state before GameStart's UIRefresh reads it.
        cfgMgr.LoadConfig();
        gameData.LoadData();
        effMgr.Initial();
        gameData.GameInitial();
        gameLogic.GameStart();
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
