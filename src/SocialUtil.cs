/*
 * Connects the game to Facebook and PlayFab: LogIn obtains a Facebook access token and saves it in
 * PlayerPrefs, and PlayFabLogin later reads that token to sign in to PlayFab, creating an account
 * when needed. Each PlayFab score and leaderboard query wraps its request in a local delegate.
 * That delegate runs at once when the PlayFab client is already signed in, or after PlayFabLogin
 * otherwise, so LogIn must have stored a token first. A successful PlayFab login also starts
 * Facebook Graph lookups for the player's name and picture, which are cached in GameData, sent to
 * PlayFab and handed to callbacks registered through GetSelfInfo. Failures reach callers as false,
 * null, 0 or -1.
 */
using PlayFab;
using Facebook.Unity;
using PlayFab.ClientModels;
using UnityEngine;
using System.Collections.Generic;
using System;

//所有的分数都是int类型
//排行榜名字 Leaderboard

public class SocialUtil
{
    public static string displayName;
    public static string avatarUrl;
    /// <summary>
    /// PlayerPrefs key under which LogIn saves the Facebook access token and from which
    /// PlayFabLogin reads it, so the token outlives the session that obtained it.
    /// </summary>
    static string FB_TOKEN="FBTOKEN";
    /// <summary>
    /// Title id sent with the Facebook login request to PlayFab.
    /// </summary>
    static string PLAYFAB_TITLE_ID = "YOUR_PLAYFAB_TITLE_ID";
    /// <summary>
    /// Statistic name used by every overload that takes no name parameter; it is public, so callers
    /// can also pass it to the overloads that do.
    /// </summary>
    public static string LEADERBOARD_NAME = "Leaderboard";
    /// <summary>
    /// Pending callbacks set by GetSelfInfo and called by UpdatePlayFabDisplayName and
    /// UpdatePlayFabAvatarUrl when the Graph answer arrives. Those methods do not clear them, so
    /// each later PlayFab login calls them again until GetSelfInfo finds a cached value or
    /// RemoveSelfInfoAction runs.
    /// </summary>
    static Action<string> getNameAction;
    static Action<string> getAvatarUrlAction;
    /// <summary>
    /// Set only on a successful PlayFabLogin; GetSelfLeaderboardPosition uses it as the player to
    /// centre the leaderboard on.
    /// </summary>
    static string playFabId;

    /// <summary>
    /// Asks Facebook for three read permissions and reports true only when the result is non-null,
    /// has no error, was not cancelled and has a non-empty RawResult; only then is the token saved.
    /// completeAction is called once on each path without a null check, so it must not be null.
    /// </summary>
    public static void LogIn(Action<bool> completeAction)
    {

        List<string> perms = new List<string>();
        perms.Add("public_profile");
        perms.Add("email");
        perms.Add("user_friends");
        FB.LogInWithReadPermissions(perms, (result) =>
         {
             // The null test comes first so the Error and Cancelled reads after it never run on a
             // null result.
             if (result == null || !string.IsNullOrEmpty(result.Error) || result.Cancelled)
             {
                 completeAction(false);
             }
             else if (!string.IsNullOrEmpty(result.RawResult))
             {
                 // PlayFabLogin sends this token.
                 PlayerPrefs.SetString(FB_TOKEN, result.AccessToken.TokenString);
                 completeAction(true);
             }
             else
             {
                 // A result that neither failed nor was cancelled but has an empty RawResult still
                 // counts as failure and stores no token.
                 completeAction(false);
             }
         });
    }

    //登陆playfab
    static void PlayFabLogin(Action<bool> completeAction)
    {
        // Signs in to PlayFab with the saved Facebook token; CreateAccount = true makes PlayFab
        // create a new account for a Facebook user it has not seen instead of failing.
        PlayFabClientAPI.LoginWithFacebook(new LoginWithFacebookRequest
        {
            AccessToken = PlayerPrefs.GetString(FB_TOKEN),
            CreateAccount = true,
            TitleId = PLAYFAB_TITLE_ID,
        }, (result) =>
        {
            Debug.Log("登录:" + result.PlayFabId);
            playFabId = result.PlayFabId;
            // Both updates only start Graph requests, and completeAction(true) below runs before
            // their answers arrive, so GameData may not yet hold the name or avatar when the
            // caller hears of success.
            UpdatePlayFabDisplayName();//更新displayName和头像
            UpdatePlayFabAvatarUrl();
            // Unlike LogIn, a null completeAction is allowed here.
            if (completeAction != null)
            {
                completeAction(true);
            }
        }, (error) =>
        {
            Debug.Log("登录 PlayFab失败:" + error.ToString());
            if (completeAction != null)
            {
                completeAction(false);
            }
        });
    }

    /// <summary>
    /// Asks for the publish_actions permission only when Facebook is already logged in, and
    /// otherwise reports false without prompting. Success uses the same four checks as LogIn, but
    /// nothing is stored.
    /// </summary>
    public static void GetPublishActionsPermission(Action<bool> completeAction)
    {
        if (FB.IsLoggedIn)
        {
            List<string> perms = new List<string>();
            perms.Add("publish_actions");
            FB.LogInWithPublishPermissions(perms, (result) =>
             {
                 if (result != null && string.IsNullOrEmpty(result.Error) && !result.Cancelled)
                 {
                     if (!string.IsNullOrEmpty(result.RawResult))
                     {
                         completeAction(true);
                     }
                     else
                     {
                         completeAction(false);
                     }
                 }
                 else
                 {
                     completeAction(false);
                 }
             });
        }
        else
        {
            completeAction(false);
        }
    }

    //获取好友排行版前100名（包括自己）
    public static void GetFriendsScores(Action<List<PlayerLeaderboardEntry>> completeAction)
    {
        // Builds a friend leaderboard request for LEADERBOARD_NAME from position 0 with up to 100
        // entries, asking PlayFab to include each entry's display name and avatar URL. The
        // delegate is defined first so the signed-in branch and the after-login branch send the
        // same request; completeAction gets the entry list, or null when the request or the login
        // fails.
        Action getScores = () =>
        {
            var request = new GetFriendLeaderboardRequest();
            request.MaxResultsCount = 100;
            request.StatisticName = LEADERBOARD_NAME;
            request.StartPosition = 0;
            request.ProfileConstraints = new PlayerProfileViewConstraints()
            {
                ShowAvatarUrl = true,
                ShowDisplayName = true,
            };
            PlayFabClientAPI.GetFriendLeaderboard(request, (result) =>
            {
                completeAction(result.Leaderboard);
            }, (error) =>
            {
                completeAction(null);
                Debug.Log("haha:"+error.ErrorMessage);
            });
        };
        // IsClientLoggedIn skips a second login; otherwise PlayFabLogin runs first and needs the
        // token LogIn saved.
        if (PlayFabClientAPI.IsClientLoggedIn())
        {
            getScores();
        }
        else
        {
            PlayFabLogin((loggedIn) =>
              {
                  if (loggedIn)
                  {
                      getScores();
                  }
                  else
                  {
                      completeAction(null);
                  }
              });
        }
    }


    /// <summary>
    /// Same flow as GetScores, but reads the global leaderboard of the statistic passed in name:
    /// the top 100 from position 0, with display names and avatar URLs.
    /// </summary>
    public static void GetLeaderboard(string name, Action<List<PlayerLeaderboardEntry>> completeAction)
    {
        Action getScores = () =>
        {
            var request = new GetLeaderboardRequest();
            request.MaxResultsCount = 100;
            request.StatisticName = name;
            request.StartPosition = 0;
            request.ProfileConstraints = new PlayerProfileViewConstraints()
            {
                ShowAvatarUrl = true,
                ShowDisplayName = true,
            };
            PlayFabClientAPI.GetLeaderboard(request, (result) =>
           {
               completeAction(result.Leaderboard);
           }, (error) =>
           {
               completeAction(null);
               Debug.Log("拉取排行版数据错误:" + error.ErrorMessage);
           });
        };
        if (PlayFabClientAPI.IsClientLoggedIn())
        {
            getScores();
        }
        else
        {
            // A failed login also yields null, so callers cannot tell it apart from a failed
            // leaderboard request.
            PlayFabLogin((loggedIn) =>
            {
                if (loggedIn)
                {
                    getScores();
                }
                else
                {
                    completeAction(null);
                }
            });
        }
    }

    //获取排行版前100名(包括自己)
    public static void GetScores(Action<List<PlayerLeaderboardEntry>> completeAction)
    {
        // Global counterpart of GetFriendsScores: the top 100 entries of LEADERBOARD_NAME across
        // all players, with the same profile fields and the same null on failure.
        Action getScores = () =>
        {
            var request = new GetLeaderboardRequest();
            request.MaxResultsCount = 100;
            request.StatisticName = LEADERBOARD_NAME;
            request.StartPosition = 0;
            request.ProfileConstraints = new PlayerProfileViewConstraints()
            {
                ShowAvatarUrl = true,
                ShowDisplayName = true,
            };
            PlayFabClientAPI.GetLeaderboard(request, (result) =>
           {
               completeAction(result.Leaderboard);
           }, (error) =>
           {
               completeAction(null);
               Debug.Log("haha:" + error.ErrorMessage);
           });
        };
        if (PlayFabClientAPI.IsClientLoggedIn())
        {
            getScores();
        }
        else
        {
            PlayFabLogin((loggedIn) =>
           {
               if (loggedIn)
               {
                   getScores();
               }
               else
               {
                   completeAction(null);
               }
           });
        }
    }

    /// <summary>
    /// Sends a single StatisticUpdate for the named statistic, logging in first if needed. For
    /// example, UpdateScore("Leaderboard", 120, cb) sends one update with StatisticName Leaderboard
    /// and Value 120. completeAction may be null; it gets true once PlayFab accepts the update and
    /// false on a request or login failure.
    /// </summary>
    public static void UpdateScore(string name, int score, Action<bool> completeAction)
    {
        Action updateScore = () =>
        {
            var request = new UpdatePlayerStatisticsRequest();
            var statisticUpdate = new StatisticUpdate()
            {
                StatisticName = name,
                Value = score
            };

            List<StatisticUpdate> updates = new List<StatisticUpdate>();
            updates.Add(statisticUpdate);
            request.Statistics = updates;
            PlayFabClientAPI.UpdatePlayerStatistics(request, (result) =>
            {
                Debug.Log("更新分数:" + result.ToString());
                if (completeAction != null)
                {
                    completeAction(true);
                }
            }, (error) =>
            {
                Debug.Log("haha:" + error.ErrorMessage);
                if (completeAction != null)
                {
                    completeAction(false);
                }
            });
        };

        if (PlayFabClientAPI.IsClientLoggedIn())
        {
            updateScore();
        }
        else
        {
            PlayFabLogin((loggedIn) =>
            {
                if (loggedIn)
                {
                    updateScore();
                }
                else if (completeAction != null)
                {
                    completeAction(false);
                }
            });
        }
    }
    /// <summary>
    /// Same as the overload above, with LEADERBOARD_NAME as the statistic.
    /// </summary>
    public static void UpdateScore(int score, Action<bool> completeAction)
    {
        Action updateScore = () =>
        {
            var request = new UpdatePlayerStatisticsRequest();
            var statisticUpdate = new StatisticUpdate()
            {
                StatisticName = LEADERBOARD_NAME,
                Value = score
            };

            List<StatisticUpdate> updates = new List<StatisticUpdate>();
            updates.Add(statisticUpdate);
            request.Statistics = updates;
            PlayFabClientAPI.UpdatePlayerStatistics(request, (result) =>
            {
                Debug.Log("更新分数:" + result.ToString());
                if (completeAction != null)
                {
                    completeAction(true);
                }
            }, (error) =>
            {
                Debug.Log("haha:" + error.ErrorMessage);
                if (completeAction != null)
                {
                    completeAction(false);
                }
            });
        };

        if (PlayFabClientAPI.IsClientLoggedIn())
        {
            updateScore();
        }
        else
        {
            PlayFabLogin((loggedIn) =>
            {
                if (loggedIn)
                {
                    updateScore();
                }
                else if (completeAction != null)
                {
                    completeAction(false);
                }
            });
        }
    }

    //获取自己历史最高分
    public static void GetSelfScore(string name, Action<bool, int> completeAction)
    {
        // Requests only the one named statistic, so when any come back Statistics[0] is read as
        // its value. A missing or empty list gives (true, 0), so a player with no score yet looks
        // the same as one with a stored 0; a request or login failure gives (false, 0).
        Action getSelfScoreAction = () =>
        {
            var request = new GetPlayerStatisticsRequest();
            List<string> names = new List<string>();
            names.Add(name);
            request.StatisticNames = names;
            PlayFabClientAPI.GetPlayerStatistics(request, (result) =>
             {
                 if (result.Statistics == null || result.Statistics.Count <= 0)
                 {
                     completeAction(true, 0);
                 }
                 else
                 {
                     completeAction(true, result.Statistics[0].Value);
                 }
             }, (error) =>
              {
                  completeAction(false, 0);
                  Debug.LogError(error.ErrorMessage);
              });
        };
        if (PlayFabClientAPI.IsClientLoggedIn())
        {
            getSelfScoreAction();
        }
        else
        {
            PlayFabLogin((loggedIn) =>
            {
                if (loggedIn)
                {
                    getSelfScoreAction();
                }
                else
                {
                    completeAction(false, 0);
                }
            });
        }
    }

    /// <summary>
    /// Overload for LEADERBOARD_NAME; it behaves like the one above apart from the log line before
    /// the request.
    /// </summary>
    public static void GetSelfScore(Action<bool, int> completeAction)
    {
        Debug.Log("获取自己分数");
        Action getSelfScoreAction = () =>
        {
            var request = new GetPlayerStatisticsRequest();
            List<string> names = new List<string>();
            names.Add(LEADERBOARD_NAME);
            request.StatisticNames = names;
            PlayFabClientAPI.GetPlayerStatistics(request, (result) =>
            {
                if (result.Statistics == null || result.Statistics.Count <= 0)
                {
                    completeAction(true, 0);
                }
                else
                {
                    completeAction(true, result.Statistics[0].Value);
                }
            }, (error) =>
            {
                completeAction(false, 0);
                Debug.LogError(error.ErrorMessage);
            });
        };
        if (PlayFabClientAPI.IsClientLoggedIn())
        {
            getSelfScoreAction();
        }
        else
        {
            PlayFabLogin((loggedIn) =>
            {
                if (loggedIn)
                {
                    getSelfScoreAction();
                }
                else
                {
                    completeAction(false, 0);
                }
            });
        }
    }

    //获取自己的显示名字和头像Url
    public static void GetSelfInfo(Action<string> getName, Action<string> getAvatarUrl)
    {
        // Callbacks are stored first, then served at once from GameData when a value is already
        // cached. They are cleared afterwards so the Graph lookups started by a later PlayFab
        // login do not call them again. Without a cached value the callback waits for the Graph
        // lookups, which start only after a PlayFab login through this class. The immediate calls
        // have no null check, so a callback must be non-null when its value is cached.
        getNameAction = getName;
        getAvatarUrlAction = getAvatarUrl;
        if (!string.IsNullOrEmpty(GameData.dispalyName))
        {
            getNameAction(GameData.dispalyName);
            getNameAction = null;
        }
        if (!string.IsNullOrEmpty(GameData.avatarUrl))
        {
            getAvatarUrlAction(GameData.avatarUrl);
            getAvatarUrlAction = null;
        }
    }

    /// <summary>
    /// Drops both pending callbacks; later Graph answers still update GameData and PlayFab but call
    /// nothing.
    /// </summary>
    public static void RemoveSelfInfoAction()
    {
        getNameAction = null;
        getAvatarUrlAction = null;
    }

    /// <summary>
    /// Sends a Facebook app request with a fixed message and all other arguments null, logging in
    /// to Facebook first when needed, which also saves the token PlayFab needs. completeAction may
    /// be null; success needs the same four checks as LogIn.
    /// </summary>
    public static void Invite(Action<bool> completeAction)
    {
        Action invite = () =>
        {
            FB.AppRequest("Come play this great game!", null, null, null, null, null, null, (result) =>
             {
                 if (result != null && string.IsNullOrEmpty(result.Error) && !result.Cancelled)
                 {
                     if (!string.IsNullOrEmpty(result.RawResult))
                     {
                         if (completeAction != null)
                         {
                             completeAction(true);
                         }
                     }
                     else
                     {
                         if (completeAction != null)
                         {
                             completeAction(false);
                         }
                     }
                 }
                 else
                 {
                     if (completeAction != null)
                     {
                         completeAction(false);
                     }
                 }
             });
        };
        if (FB.IsLoggedIn)
        {
            invite();
        }
        else
        {
            LogIn((loggedIn) =>
            {
                if (loggedIn)
                {
                    invite();
                }
                else if (completeAction != null)
                {
                    completeAction(false);
                }
            });
        }
    }

    //更新分享名字
    static void UpdatePlayFabDisplayName()
    {

        // Reads the player's name from the Graph API, caches it in GameData, hands it to the
        // pending callback and then sets it as the PlayFab title display name. The cache and the
        // callback come before the PlayFab call, so they get the name even when PlayFab rejects
        // it. A null, failed or cancelled result returns silently.
        FB.API("me/?fields=name", HttpMethod.GET, (result) =>
        {
            if (result == null || !string.IsNullOrEmpty(result.Error) || result.Cancelled)
            {
                return;
            }
            if (!string.IsNullOrEmpty(result.RawResult))
            {
                UpdateUserTitleDisplayNameRequest request = new UpdateUserTitleDisplayNameRequest();
                request.DisplayName = result.ResultDictionary["name"].ToString();
                GameData.dispalyName = request.DisplayName;
                if (getNameAction != null)
                {
                    getNameAction(request.DisplayName);
                }
                PlayFabClientAPI.UpdateUserTitleDisplayName(request, (updateResult) =>
                 {
                     Debug.Log("更新名字：" + result.ResultDictionary["name"]);
                 }, (error) =>
                  {
                      Debug.Log("更新名字失败：" + error.ErrorMessage);
                  });
            }

        }, null);
    }

    //更新分享头像Url
    static void UpdatePlayFabAvatarUrl()
    {
        // Same pattern as UpdatePlayFabDisplayName, for the profile picture URL.
        FB.API("me/?fields=picture", HttpMethod.GET, (result) =>
        {
            if (result == null || !string.IsNullOrEmpty(result.Error) || result.Cancelled)
            {
                return;
            }

            if (!string.IsNullOrEmpty(result.RawResult))
            {
                UpdateAvatarUrlRequest request = new UpdateAvatarUrlRequest();
                // The picture field holds nested dictionaries, e.g.
                // {"picture":{"data":{"url":U}}}, so the lookup goes picture, then data, then url
                // and yields U as the image URL.
                request.ImageUrl = (((result.ResultDictionary["picture"] as System.Collections.IDictionary)["data"]) as System.Collections.IDictionary)["url"].ToString();
                GameData.avatarUrl = request.ImageUrl;

                if (getAvatarUrlAction != null)
                {
                    getAvatarUrlAction(request.ImageUrl);
                }
                PlayFabClientAPI.UpdateAvatarUrl(request, (updateResult) =>
                 {
                     Debug.Log("更新头像：" + request.ImageUrl);
                 }, (error) =>
                 {
                     Debug.Log("更新头像失败：" + error.ErrorMessage);
                 });
            }

        }, null);
    }


    //获取排行版（select）某一个玩家的排名，如果是好友排行版则是玩家的好友排名
    public static void GetSelfLeaderboardPosition(string name, Action<bool, int> callback)
    {
        // Asks for the leaderboard around playFabId with MaxResultsCount 1, so the answer holds at
        // most the player's own entry. Unlike the score methods this does not log in first and
        // relies on playFabId set by an earlier PlayFabLogin.
        var request = new GetLeaderboardAroundPlayerRequest();
        request.MaxResultsCount = 1;
        request.PlayFabId = playFabId;
        request.StatisticName = name;
        request.ProfileConstraints = new PlayerProfileViewConstraints()
        {
            ShowDisplayName = true,
        };
        PlayFabClientAPI.GetLeaderboardAroundPlayer(request, (result) =>
        {
            foreach (var item in result.Leaderboard)
            {
                // PlayFab positions start at 0, so Position 0 becomes rank 1. The callback runs
                // once per returned entry, so with an empty list it is never called.
                callback(true, item.Position+1);
            }
        }, (error) =>
        {
            callback(false, -1);
        });
    }

    //获取排行版（默认）某一个玩家的排名，如果是好友排行版则是玩家的好友排名
    public static void GetSelfLeaderboardPosition( Action<bool, int> callback)
    {
        // Overload for LEADERBOARD_NAME with the same single-entry request and rank conversion.
        var request = new GetLeaderboardAroundPlayerRequest();
        request.MaxResultsCount = 1;
        request.PlayFabId = playFabId;
        request.StatisticName = LEADERBOARD_NAME;
        request.ProfileConstraints = new PlayerProfileViewConstraints()
        {
            ShowDisplayName = true,
        };
        PlayFabClientAPI.GetLeaderboardAroundPlayer(request, (result) =>
        {
            foreach (var item in result.Leaderboard)
            {
                callback(true, item.Position + 1);
            }
        }, (error) =>
        {
            // -1 never collides with a rank, since ranks passed on success start at 1.
            callback(false, -1);
        });
    }

    //删除请求
    public static void DeleteRequest(string requestId, Action<bool> completeAction)
    {
        // Deletes a Facebook object by id through a Graph DELETE and maps the result to a bool
        // with the same checks as LogIn. Only after completeAction has run is the result passed to
        // HandleResult for logging.
        FB.API(requestId, HttpMethod.DELETE, (result) =>
        {
            if (result == null || !string.IsNullOrEmpty(result.Error) || result.Cancelled)
            {
                completeAction(false);
            }
            else if (!string.IsNullOrEmpty(result.RawResult))
            {
                completeAction(true);
            }
            else
            {
                completeAction(false);
            }
            HandleResult(result);
        }, null);
    }
    /// <summary>
    /// Logs a Facebook result with the same order of checks as the callers: a null result logs one
    /// line and returns. Otherwise exactly one of four status lines (error, cancelled, non-empty
    /// RawResult or empty) is written, followed by the full ToString dump.
    /// </summary>
    private static void HandleResult(IResult result)
    {
        if (result == null)
        {
            Debug.Log("result == null");
            return;
        }

        if (!string.IsNullOrEmpty(result.Error))
        {
            Debug.Log("Error Response:" + result.Error);
        }
        else if (result.Cancelled)
        {
            Debug.Log("Cancelled Response:" + result.RawResult);
        }
        else if (!string.IsNullOrEmpty(result.RawResult))
        {
            Debug.Log("Success Response:" + result.RawResult);
        }
        else
        {
            Debug.Log("Empty Response");
        }
        Debug.Log(result.ToString());
    }

}
