/*
 * Keeps a background that is rebuilt whenever Enviro_Controller raises OnEnviroUpdate. Init drops
 * the old content and delegate subscribers, then instantiates the environment's optional static
 * and dynamic prefabs. MoveUp and MoveParallax tween only the dynamic content and then invoke the
 * moveUp and moveParallax delegates, which BeatReaction objects inside that content subscribe to.
 * Awake sets the static instance field that other classes use to reach this background.
 */
using System.Collections.Generic;
using UnityEngine;
using Sirenix.OdinInspector;
using DG.Tweening;

namespace DeepJump {
    /***
     * Plays a role of background behind active gameobjects.
     * Controlls enviroment content that configures by Enviro_Controller.
     * Also has static and dynamic content. Static not moves during MoveUp(),
     * Dynamic moves.
     */
    public class BackGround : MonoBehaviour {
        public static BackGround instance;
        public delegate void MoveDel ();
        public delegate void MoveDelFloat (float f);

        Enviro enviro;
        Transform contentDynamic, contentStatic;

        //callbacks for layed objects
        public MoveDel moveUp;
        public MoveDelFloat moveParallax;

        public List<BeatReaction> beatList;

        void Awake () {
            instance = this;
            beatList = new List<BeatReaction> ();
            contentStatic = transform.Find ("content_static");
            contentDynamic = transform.Find ("content_dynamic");
            // Enviro_Controller.instance must already be assigned when this Awake runs, or this
            // subscription throws.
            Enviro_Controller.instance.OnEnviroUpdate += Init;
        }

        //clear old and safe create enviro objects
        public void Init (Enviro _enviro) {
            // Subscribers are dropped before the new prefabs are created, so only reactions from
            // the new content can subscribe afterwards.
            ClearSubscription ();
            enviro = _enviro;
            contentDynamic.localPosition = Vector3.zero;
            foreach (Transform child in contentStatic) {
                Destroy (child.gameObject);
            }
            foreach (Transform child in contentDynamic) {
                Destroy (child.gameObject);
            }
            if (enviro.goPrefStatic != null) {
                GameObject goStatic = Instantiate (enviro.goPrefStatic);
                goStatic.transform.parent = contentStatic;
            }
            if (enviro.goPrefDynamic != null) {
                GameObject goDynamic = Instantiate (enviro.goPrefDynamic);
                goDynamic.transform.parent = contentDynamic;
            }
        }

        public void MoveUp () {
            // The blendable tween adds heightStep on top of any offset still moving, so rapid
            // calls stack instead of cancelling each other.
            contentDynamic.DOBlendableLocalMoveBy (new Vector3 (0, enviro.heightStep, 0), 0.1f, false);
            if (moveUp != null) moveUp ();
        }
        public void MoveParallax (float _delta) {
            if (!enviro.parallax) return;
            float posX = contentDynamic.localPosition.x + _delta;
            // Caps sideways drift near ±2. With x at 1.5, a delta of 0.8 gives 2.3 and is ignored,
            // while -0.8 gives 0.7 and proceeds. Moves back toward the centre always pass.
            if ((posX < -2f && _delta < 0) || (posX > 2f && _delta > 0)) return;
            contentDynamic.DOBlendableLocalMoveBy (new Vector3 (_delta, 0, 0), 0.2f, false).SetEase (Ease.OutCubic);
            if (moveParallax != null) moveParallax (_delta);
        }

        void ClearSubscription () {
            moveUp = null;
            moveParallax = null;
            beatList.Clear ();
        }
    }
}
