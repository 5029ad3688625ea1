/*
 * Posts level and score, then lists the nearby ranks returned. Init shows a loading icon and sends
 * the request with Handle_callback. Handle_callback reads the response cached on the manager
 * singleton.
 */
using UnityEngine;
using GameSparks.Api.Responses;

public class UI_LeaderBoard : MonoBehaviour
{
    public GameObject pf_entry;
    public GameObject icon_load;
    public Transform container;

    void Start()
    {

    }

    public void Init(int level, int score)
    {
        icon_load.gameObject.SetActive(true);
        GameSparksManager.Request_PostScoreWorld(level, score, Handle_callback);
    }

    public void Handle_callback()
    {
        var response = SingletonPersistent<GameSparksManager>.Instance.aroundMeLeaderboardResponse;
        // On a null or failed response the loading icon stays visible.
        if(response != null)
        {
            if(!response.HasErrors)
            {
                icon_load.gameObject.SetActive(false);
                // Each entry becomes a row built from its rank, country, name and the Level and
                // Score values in its JSON data; the current user's row is highlighted.
                foreach (var entry in response.Data)
                {
                    GameObject newgo = Instantiate(pf_entry, container);
                    newgo.gameObject.SetActive(true);

                    var o = newgo.GetComponent<UI_LeaderBoard_Unit>();
                    string rank = entry.Rank.ToString();
                    string nation = entry.Country;
                    string name = entry.UserName;
                    string level = entry.JSONData["Level"].ToString();
                    string score = entry.JSONData["Score"].ToString();
                    // An empty user name is shown as Unknown.
                    if(name == string.Empty){
                        name = "Unknown";
                    }

                    o.Init(rank, nation, name, level, score);

                    if(entry.UserId == GameSparksManager.userID)
                    {
                        o.SetMainPlayer();
                    }
                }
            }
        }
    }
}
