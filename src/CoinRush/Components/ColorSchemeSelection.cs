/*
 * Debug menu that lists each available color scheme as a button and lets one override the level's
 * scheme. Awake hides the template and clones it once per scheme in the layout's SchemeMap,
 * tagging each clone with a ColorSchemeButton that holds its index and scheme. A click highlights
 * the pressed button and stores its scheme in the static Scheme, or clears Scheme when the already
 * chosen button is pressed again. SetScheme then pushes the chosen scheme, or the layout's own
 * ColorScheme when none is chosen, to the fog, the camera background and every segment.
 */
using System;
using System.Collections.Generic;
using CoinRush.Data;
using CoinRush.Extensions;
using HyperCasual.Extensions;
using UnityEngine;
using UnityEngine.UI;

namespace CoinRush.Components
{
    public class ColorSchemeButton : MonoBehaviour
    {
        public int Index;
        public ColorSchemeData Scheme;

        /// <summary>
        /// Names the GameObject and its label after the scheme, and returns itself so calls can
        /// chain.
        /// </summary>
        public ColorSchemeButton Initialize(int index, ColorSchemeData scheme)
        {
            name = scheme.name;
            Index = index;
            Scheme = scheme;
            GetComponentInChildren<Text>().text = scheme.name;
            return this;
        }
    }

    public class ColorSchemeSelection : MonoBehaviour
    {
        public static ColorSchemeData Scheme { get; private set; }

        public GameObject Template;

        public RunManager Run { get { return RunManager.Instance; } }

        public List<ColorSchemeButton> Buttons;

        public void Awake()
        {
            Template.SetActiveState(false);
            GenerateButtons();
        }

        private void GenerateButtons()
        {
            Buttons = new List<ColorSchemeButton>();

            var layout = Run.GetComponent<LevelLayoutManager>();
            var parent = Template.transform.parent;
            var map = layout.SchemeMap;
            // The debug menu wakes before the run manager clones the map and builds its list.
            map.UpdateLists();

            for (int i = 0; i < map.AvailableSchemes.Count; i++)
            {
                var button_scheme = map.AvailableSchemes[i];

                var button_entity = Instantiate(Template);
                button_entity.transform.SetParent(parent);
                button_entity.transform.SetLocalPositionZ(0f);
                button_entity.transform.localScale = Template.transform.localScale;
                button_entity.SetActive(true);

                var button = button_entity.AddComponent<ColorSchemeButton>();
                button.Initialize(i, button_scheme);

                // The lambda captures this iteration's button_entity, so each listener passes its
                // own clone to HandleSelected.
                button_entity.GetComponent<Button>().onClick.AddListener(() => { HandleSelected(button_entity); });
                Buttons.Add(button_entity.GetComponent<ColorSchemeButton>());
            }
        }

        private void HandleSelected(GameObject sender)
        {
            foreach (var button in Buttons)
            {
                var selected = button.gameObject == sender;
                // Pressing the button whose scheme is already chosen toggles it off. Scheme
                // becomes null, so SetScheme falls back to the layout's ColorScheme.
                if (selected && Scheme == button.Scheme)
                {
                    selected = false;
                    Scheme = null;
                }

                button.GetComponent<Image>().color = selected ? Color.yellow : Color.white;

                // Buttons that were not pressed leave Scheme untouched, so after the loop it holds
                // the pressed button's scheme, or null after a deselect.
                Scheme = selected ? button.Scheme : Scheme;
            }

            SetScheme();
        }

        private void SetScheme()
        {
            var layout = Run.GetComponent<LevelLayoutManager>();
            var scheme = Scheme ?? layout.ColorScheme;
            RenderSettings.fogColor = scheme.FogColor;
            Run.GetComponent<LevelCamaraManager>().MainCamera.GetComponent<Camera>().backgroundColor = scheme.BackgroundColor;

            foreach (var segment in layout.Layout)
            {
                segment.GetComponent<Segment>().UpdateScheme(scheme);
            }
        }
    }
}
