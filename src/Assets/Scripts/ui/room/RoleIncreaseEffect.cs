/*
 * Shows a short message and icon for a value increase, then fades out and destroys itself. OpenGui
 * maps the effect key to a display name and an image path, loading the image from Resources or
 * EnjoyAsset. It fills the max-value or update template with the name and number. When the
 * Background's TweenAlpha from the prefab finishes, CompletedAppear fades it out over 0.3 seconds
 * and CompletedDisappear destroys the object.
 */
using UnityEngine;
using System;

/////角色特效提示.上升+10^狀態加成+10%

[AddComponentMenu("Enjoy Cookie/ui/room/Role Increase Effect")]
public class RoleIncreaseEffect : MonoBehaviour
{
    private UITexture Background;

    void Start()
    {
    }

    void Update()
    {
    }

    public void OpenGui(string effect, int num, bool isMax = false)
    {
        String name = null;
        String path = null;

        switch (effect)
        {
            case "ap":
                name = AllTag.ParmaterNameAP;
                path = "Room/UI_AP_Effect";
                break;
            case "idea":
                path = "Room/UI_Idea_Effect";
                // "idea" reads a fixed article, whereas the gift keys below look up an article by
                // the key itself. If the article is missing, name stays null.
                BaseArticle baseArt = BaseArticle.GetBaseArticleById("Special_Idea");

                if (baseArt != null)
                {
                    path = baseArt.picture;
                    name = baseArt.name;
                }
                else
                {
                    name = null;
                }

                break;
            case "GiftExp":
            case "BillboardGift01":
            case "BillboardGift02":
                path = "Room/UI_Idea_Effect";
                baseArt = BaseArticle.GetBaseArticleById(effect);

                if (baseArt != null)
                {
                    path = baseArt.picture;
                    name = baseArt.name;
                }
                else
                {
                    name = null;
                }

                break;
            default:
                // For keys of the form "mood_<roleId>", a missing role leaves an empty name in the
                // template.
                if (effect.StartsWith("mood_"))
                {
                    String roleId = effect.Substring("mood_".Length);
                    String roleName = string.Empty;
                    BaseRole role = BaseRole.GetRoleById(roleId);
                    if (role != null)
                    {
                        roleName = role.title;
                    }
                    name = AllTag.MeetingMsgAddMood.Replace("#name#", roleName);
                    path = "Ui/Town/UI_Mood";
                }

                break;
        }

        Background = EnjoyGameObject.GetComponent<UITexture>(this.gameObject, "Background");
        // A null name logs a warning, skips the picture and text, and leaves the prefab's own. The
        // fade still runs.
        if (name != null)
        {
            UITexture Picture = EnjoyGameObject.GetComponent<UITexture>(Background.gameObject, "Picture");
            // Resources is tried first; EnjoyAsset is used only when nothing is found there.
            Texture2D tp = Resources.Load<Texture2D>(path);
            if (tp == null)
            {
                tp = EnjoyAsset.GetDemoPictureByPath(path);
            }
            Picture.mainTexture = tp;

            UILabel LabelMessage = EnjoyGameObject.GetComponent<UILabel>(Background.gameObject, "LabelMessage");
            // isMax selects the template; both take #name# and #num#.
            String text = isMax ? AllTag.MessageMaxValue : AllTag.MessageUpdateValue;
            text = text.Replace("#name#", name);
            text = text.Replace("#num#", num.ToString());
            LabelMessage.text = text;
        }
        else
        {
            Debug.LogWarning("未定義的特效...." + effect);
        }

        TweenAlpha ta = Background.GetComponent<TweenAlpha>();
        EventDelegate.Add(ta.onFinished, CompletedAppear);
    }

    private void CompletedAppear()
    {
        // The second fade runs 1 to 0 and reuses the Background's TweenAlpha.
        TweenAlpha ta = TweenAlpha.Begin(Background.gameObject, 0.3f, 0f);
        ta.from = 1;

        EventDelegate.Add(ta.onFinished, CompletedDisappear);
    }

    private void CompletedDisappear()
    {
        NGUITools.Destroy(this.gameObject);
    }
}
