/*
 * Multiple-choice answer sidebar. On each enable it fills its own buttons with random country
 * names and wires each button to submit its name as the answer.
 */
using UnityEngine;
using System.Collections.Generic;

public class NameCountryLayout : SideBarLayout
{

    [SerializeField]
    private ScoreLabel scoreLabel;

    Dictionary<SideBarButton, Tuple<UILabel, UIButton>> labels;
    private string previousValue;

    private bool inputSelected = false;

    protected override void OnEnable()
    {
        base.OnEnable();

        // The label and button pairs are collected once, on the first enable. Shared buttons get
        // no country.
        if (labels == null)
        {
            labels = new Dictionary<SideBarButton, Tuple<UILabel, UIButton>>();
            foreach (SideBarButton button in buttons)
            {
                if (button is SharedSideBarButton)
                    continue;

                labels.Add(button, new Tuple<UILabel, UIButton>(button.GetComponentInChildren<UILabel>(), button.GetComponentInChildren<UIButton>()));
            }
        }

       // One random country is fetched per collected button. countries[i] is paired with the i-th
       // entry of labels.Values.
       var countries = Game.instance.GetRandomCountries(labels.Count);

        int i = 0;
        foreach(Tuple<UILabel, UIButton> label in labels.Values)
        {
            CountryInfo c = countries[i];

            label.First.text = c.name;
            // Set replaces any earlier handler, so the previous enable's choices are dropped. c is
            // declared inside the loop, so each closure keeps its own country.
            EventDelegate.Set(label.Second.onClick, () =>
            {
                ButtonPressed(c);
                

            });
            
        
            
            i++;
        }



        // The score label's top border stays hidden while this layout is shown and comes back in
        // OnDisable.
        scoreLabel.SetTopBorder(false);
    }

    void OnDisable()
    {
        scoreLabel.SetTopBorder(true);
    }

    void ButtonPressed(CountryInfo ci)
    {
        Game.instance.InputComplete(ci.name, false);

    }


    [ContextMenu("Move to Right Column")]
    void AlignRight()
    {
        MoveToRight();
    }
    [ContextMenu("Move to Left Column")]
    void AlignLeft()
    {
        MoveToLeft();
    }

}
