// The host's part: the prefabs the game loads by name from Resources, built as Unity would load
// them from prefab data (buttons scene-wired to their own popup).
using System;
using UnityEngine;
using UnityEngine.UI;
using WFrame;

namespace Player
{
    /// <summary>
    /// Registers the popup prefabs in Resources by name. Add wraps each one in a dimmed full-screen
    /// backdrop, Popup attaches the controller to that backdrop, and the buttons call back into
    /// that controller.
    /// </summary>
    public static class Prefabs
    {
        /// <summary>
        /// Each prefab is a 1024 by 768 image tinted black at half alpha, and the builder adds
        /// parts under it. The builder's return value is ignored, and every builder here returns
        /// null.
        /// </summary>
        static void Add(string name, Func<Transform, GameObject> build) =>
            Resources.Register(name, Engine.BuildAsset(() =>
            {
                var img = Stage.Image(name, null, 0, 0, 1024, 768, true);
                img.color = new Color(0, 0, 0, 0.5f);
                build(img.transform);
                return img.gameObject;
            }));

        /// <summary>
        /// The popup controller is added to the backdrop root itself.
        /// </summary>
        static T Popup<T>(Transform root) where T : Component => root.gameObject.AddComponent<T>();

        /// <summary>A row of buttons, each picking its own index on the popup.</summary>
        static void Choices<T>(Transform root, string prefix, int count, T popup, Action<T, int> pick) where T : Component
        {
            for (int i = 0; i < count; i++)
            {
                // i is copied so each button's lambda passes its own index. Button k sits at x
                // -200 + 200k and y -250, so three buttons fall at -200, 0 and 200.
                int index = i;
                Stage.Button(prefix + (i + 1), root, -200 + 200 * i, -250, popup, c => pick(c, index));
            }
        }

        public static void Register()
        {
            Add("StoryBoardPopup", root =>
            {
                var p = Popup<StoryBoardPopup>(root);
                p.image = Stage.Image("Picture", root, 0, 40, 900, 600);
                p.textImage = Stage.Image("TextImage", root, 0, -320, 600, 80);
                return null;
            });
            Add("PresentPopup", root =>
            {
                var p = Popup<PresentPopupController>(root);
                Stage.Image("Present", root, 0, 40, 400, 400);
                Stage.Button("PresentButton", root, 0, -250, p, c => c.OnClickOk());
                return null;
            });
            Add("SceneLocked", root =>
            {
                // The backdrop image stops taking raycasts, so the dimmed layer does not catch
                // clicks. The controller also starts disabled.
                root.GetComponent<Image>().raycastTarget = false;
                var p = Popup<ScenLockedController>(root);
                p.enabled = false;
                // The lock panel is a full-size child image, and the buy button is placed on it.
                p.lockPanel = Stage.Image("LockPanel", root, 0, 0, 1024, 768, true, false).gameObject;
                Stage.Button("BuyButton", p.lockPanel.transform, 0, -200, p, c => c.OnClickBuy());
                return null;
            });
            // The same builder is registered under both names, so the two prefabs are identical.
            foreach (var name in new[] { "IapPopUp", "MiniIapPopup" })
                Add(name, root =>
                {
                    var p = Popup<IapPopUp>(root);
                    Stage.Button("BuyFull", root, 0, 0, p, c => c.OnClickBuy());
                    // The video button starts hidden, while the buy and close buttons start shown.
                    p.videoButton = Stage.Button("VideoButton", root, 0, -120, p, c => c.OnClickVideo()).gameObject;
                    p.videoButton.SetActive(false);
                    Stage.Button("Close", root, 400, 300, p, c => c.Close());
                    return null;
                });
            // The particle prefab is registered without a backdrop.
            Resources.Register("IconParticle", Engine.BuildAsset(() => Stage.Particle("IconParticle", null).gameObject));
            // The make-up and party mouth popups share this builder.
            foreach (var name in new[] { "MakeupMouthPopup", "PartyMouthPopup" })
                Add(name, root =>
                {
                    var p = Popup<LisptickPopupController>(root);
                    p.layerLipstick = Stage.Go("LipstickLayer", root, 0, 0, false).AddComponent<SpriteRenderer>();
                    // Three colours give three buttons, Color1 to Color3, whose clicks pass
                    // indices 0 to 2.
                    p.colors = new[] { Color.red, new Color(1, 0.4f, 0.7f), new Color(0.6f, 0, 0.3f) };
                    Choices(root, "Color", p.colors.Length, p, (c, i) => c.OnClickColor(i));
                    Stage.Button("Confirm", root, 400, -300, p, c => c.OnClickConfirm());
                    return null;
                });
            Add("YaoShuiPopup", root =>
            {
                var p = Popup<JuicePopupController>(root);
                // Two lotion colours give buttons Lotion1 at x -200 and Lotion2 at x 0.
                p.colors = new[] { new Color(1, 0.5f, 0.6f), new Color(0.7f, 0.2f, 0.4f) };
                Choices(root, "Lotion", p.colors.Length, p, (c, i) => c.OnClickColor(i));
                return null;
            });
            Add("GuoZhiPopup", root =>
            {
                var p = Popup<GuoZhiPopupController>(root);
                // Two juice colours give buttons Juice1 and Juice2, which call OnClickJuice with 0
                // and 1.
                p.colors = new[] { new Color(1, 0.6f, 0), new Color(0.5f, 0, 0.5f) };
                Choices(root, "Juice", p.colors.Length, p, (c, i) => c.OnClickJuice(i));
                return null;
            });
            Add("WangYuanJingPopup", root =>
            {
                var p = Popup<WangYuanJingPopupController>(root);
                Stage.Button("Look", root, 0, 0, p, c => c.OnClickLook());
                return null;
            });
            // The crayon popup repeats the scene's Drag setup by hand. The painter is sized to the
            // picture's 500 by 400 collider, which is the crayon's only target.
            Add("MemoryCrayonPopup", root =>
            {
                var p = Popup<CrayonPopupController>(root);
                p.color = new Color(0.9f, 0.5f, 0.1f);
                var picture = Stage.Image("CrayonPicture", root, 0, 50, 500, 400);
                var box = picture.gameObject.AddComponent<BoxCollider2D>();
                box.size = new Vector2(500, 400);
                p.painter = picture.gameObject.AddComponent<RenderTexturePainter>();
                p.painter.size = box.size;
                var crayon = Stage.Image("PopupCrayon", root, 400, -250, 110, 110, true).gameObject;
                var drag = crayon.AddComponent<UGUIDrag>();
                drag.dragTarget = (RectTransform)crayon.transform;
                var tool = crayon.AddComponent<CollisionTriggerTool>();
                tool.drager = drag; tool.targets = new Collider2D[] { box }; tool.painter = p.painter;
                // The completion listener is added as persistent and bound to the popup
                // controller, which receives the tool.
                tool.onComplete.AddPersistentListener(p, (c, t) => c.OnColorComplete(t));
                return null;
            });
        }
    }
}
