/*
 * Callback signature that receives a PlayFabError object.
 */
namespace PlayFab
{
    public delegate void ErrorCallback(PlayFabError error);
}
