/*
 * Runs a letter-tracing screen with two tabs per letter in SceneManager.Letters, even tabs
 * lowercase and odd tabs uppercase. Choosing a tab destroys the previous letter instance, stops
 * the WritingController's coroutines and switches SceneManager stages when the letter changes. It
 * then instantiates the letter prefab under letterParent and hands its WritingData to the
 * controller. The controller's onAnimationFinished leads, a frame later, to a reset that turns
 * tracing on. onWon removes the letter and pops the congratulations panel, which a tab click or
 * PlayAgain hides again.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace veltevia.Writing
{
    public class WritingUIController : MonoBehaviour
    {
        [SerializeField]
        private List<GameObject> tabs;
        [SerializeField]
        private string path;
        [SerializeField]
        private string atlasPath;
        [SerializeField]
        private Transform letterParent;
        [SerializeField]
        private WritingController writingController;
        [SerializeField]
        private float fadeTime = 1f;
        [SerializeField]
        private GameObject skipButton;
        [SerializeField]
        private GameObject playAgainButton;
        [SerializeField]
        private UIPanel congratsScreen;
        /// <summary>
        /// Formatted with a letter and a suffix: Tab or UpperTab give tab sprites, Lower or Upper
        /// give letter prefabs.
        /// </summary>
        [SerializeField]
        private string spritePathTemplate = "Letters/{0}/Writting/{1}";

        SceneManager sceneManager;

        FadeOut characterEffect;
        GameObject letter;

        /// <summary>
        /// Starts at 2, so the first SetActiveTab whitens tabs[2]; the list needs at least three
        /// entries.
        /// </summary>
        int currentActiveTab = 2;
        // Use this for initialization
        void Start()
        {
            sceneManager = SceneManager.Instance;

            for (int i = sceneManager.Letters.Count() * 2; i < tabs.Count; i++)
            {
                tabs[i].SetActive(false);
            }

            // Subscriptions are made before SetActiveTab(0) calls SetData, so the first demo's
            // onAnimationFinished already has a listener.
            SetEvents();
            SetActiveTab(0);
        }


        void SetEvents()
        {
            writingController.onAnimationFinished += AnimationFinished;
            writingController.onWon += OnWon;

            var length = sceneManager.Letters.Count() * 2;
            for (int i = 0; i < length; i++)
            {
                // Copy for the lambda; capturing the shared loop variable i would give every tab
                // its final value.
                int j = i;
                var sprite = tabs[i].GetComponentInChildren<UI2DSprite>();
                if (sprite != null)
                {
                    // Tab i shows letter i / 2; e.g. i = 3 loads the UpperTab sprite of letter 1.
                    sprite.sprite2D = Resources.Load<Sprite>(string.Format(spritePathTemplate, SceneManager.Instance.Letters.ElementAtOrDefault(i / 2), (i % 2 == 0 ? "Tab" : "UpperTab")));
                    sprite.MakePixelPerfect();
                    if (sprite.sprite2D != null)
                    {
                        sprite.depth = 3;
                    }
                }
                 // A click hides the congratulations panel, whose callback then switches to tab j
                 // at once.
                 UIEventListener.Get(tabs[i]).onClick += (go) =>
                    {
                        CongratsScreenFade(true,
                            () =>
                            {
                                SetActiveTab(j);
 
                            });
                    };
            }
        }

        /// <summary>
        /// Hides the panel and reloads the current tab, restarting its demo through SetData.
        /// </summary>
        public void PlayAgain()
        {
            CongratsScreenFade(true, () => SetActiveTab(currentActiveTab));
        }

        private void OnWon()
        {

            if (letter != null)
            {
                Destroy(letter);
            }

            CongratsScreenFade(false, null);


        }

        /// <summary>
        /// true hides the panel and runs onFade at once; false shows it, growing from 0.1 to full
        /// scale over 0.5 s, and never calls onFade.
        /// </summary>
        private void CongratsScreenFade(bool fadeOut, System.Action onFade)
        {
            congratsScreen.gameObject.SetActive(!fadeOut);
            if (!fadeOut)
            {
                congratsScreen.gameObject.transform.localScale = new Vector3(0.1f, 0.1f, 1);
                LeanTween.scale(congratsScreen.gameObject, Vector3.one, 0.5f).setEase(LeanTweenType.easeOutBack);

            }
            else
            {
                if (onFade != null) onFade();
            }
        }


        /// <summary>
        /// The one-frame wait lets the Animation coroutine that raised onAnimationFinished end
        /// before the controller is reset.
        /// </summary>
        IEnumerator AnimationFinish()
        {
            yield return null;

            writingController.AnimationFinished();
        }

        IEnumerator CongratsScreenFade1(bool fadeOut, System.Action onFade)
        {

            float step = 1f / fadeTime;
            int mult = 1;
            float edge = 0f;
            if (!fadeOut)
            {

                mult = -1;
                edge = 1f;

                congratsScreen.gameObject.SetActive(true);
            }
            while (mult * congratsScreen.alpha > mult * edge)
            {

                congratsScreen.alpha -= mult * step * Time.deltaTime;
                yield return null;
            }
            if (fadeOut) congratsScreen.gameObject.SetActive(false);
            if (onFade != null) { onFade(); }
        }

        /// <summary>
        /// Hides the skip button, plays the letter's front effect if any, then defers the
        /// controller reset that enables tracing.
        /// </summary>
        public void AnimationFinished()
        {
            ShowSkipButton(false);
            if (characterEffect != null)
            {
                characterEffect.ShowEffect();
            }
            StartCoroutine(AnimationFinish());

        }

        void OnDestroy()
        {
            if (sceneManager!=null)
            {
                sceneManager.EndCurrentStage(); 
                var length = sceneManager.Letters.Count()*2; 
                for (int i = 0; i < length; i++)
                {
                    // Assigning null removes every click handler on the tab, not only the ones
                    // added here.
                    UIEventListener.Get(tabs[i]).onClick = null ;
                } 
            }

            UIEventListener.Get(skipButton).onClick = null ;
        }

        /// <summary>
        /// Restores the previous tab's colour, replaces the letter instance and hands its
        /// WritingData to the controller.
        /// </summary>
        void SetActiveTab(int activeTab)
        {
            ShowSkipButton(true);
            var oldTabSprite = tabs[currentActiveTab].GetComponentInChildren<UI2DSprite>();

            if (oldTabSprite != null)
            {
                oldTabSprite.color = Color.white;
            }

            if (letter != null)
            {
                Destroy(letter);
            }


            // Stops a running demo before SetData starts another.
            writingController.StopAllCoroutines();
            var sprite = tabs[activeTab].GetComponentInChildren<UI2DSprite>();

            var val = activeTab / 2;

            // Switching between a letter's lower and upper tab keeps the same stage; e.g. tabs 4
            // and 5 are both letter 2.
            if (sceneManager.CurrentLetterIndex != val)
            {
                sceneManager.EndCurrentStage();
                sceneManager.StartNewStage(val);
 
            }
            if (sprite != null)
            {
                // Uses CurrentLetter after any stage switch above.
                letter = Resources.Load<GameObject>(string.Format(spritePathTemplate, sceneManager.CurrentLetter, (activeTab % 2 == 0 ? "Lower" : "Upper")));

                // Without a prefab, returns before currentActiveTab changes and without giving the
                // controller new data.
                if (letter == null) return;
                letter = Instantiate(letter) as GameObject;
                var data = letter.GetComponent<WritingData>();
                letter.layer = letterParent.gameObject.layer;
                letter.transform.parent = letterParent;
                letter.transform.localPosition = Vector3.zero;
                letter.transform.localScale = Vector3.one;
                if (data != null)
                {
                    // The letter color tints the active tab; the next switch resets it to white.
                    sprite.color = data.LetterColor;
                    writingController.SetData(data);
                    characterEffect = data.FrontSprite;
                }
            }

            currentActiveTab = activeTab;
        }

        void ShowSkipButton(bool active)
        {
            skipButton.SetActive(active);
        }
    }
}
