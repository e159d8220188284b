/*
 * Runs the country quiz. Start reads a text table of countries into a lookup by lowercase name and
 * another by difficulty, then joins each entry to the globe's country and its continent mask.
 * StartGame builds the pool of playable countries from difficulty, type and continent mask, with
 * Conquer mode overriding all three, and caps the number of rounds. ProgressGame draws and removes
 * one random country per round and sets up a find or a name round. The answer comes back through
 * CountryClicked or InputComplete, which score it, highlight the globe, show a result dialog and
 * count the attempt; ProgressGame must then be called again for the next round.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FullInspector;
using UnityEngine;
using Random = UnityEngine.Random;

public class Game : BaseBehavior {

    public enum Difficulty
    {
        /// <summary>
        /// The values are consecutive from 1 because LoadValidCountries walks them with d++ from
        /// Beginner up to the chosen level; a gap or reordering would break that walk.
        /// </summary>
        Beginner = 1,
        Intermediate = 2,
        Advanced = 3,
    }

    public enum Type
    {
        NameTheCountry,
        FindTheCountry,
        ConquerNameCountry,
        ConquerFindCountry,
        Default,
    }

    private static Game _instance;
    public static Game instance {
        get
        {
            // The lookup is cached only when it finds something, so while no object is tagged
            // GameController every access searches again and returns null.
            if (_instance == null)
            {
                _instance = Utils.FindWithTag<Game>("GameController", false);
            }
            return _instance;
        }
        private set { _instance = value; }
    }

    private WPM.WorldMapGlobe globe {
        get{
            return WPM.WorldMapGlobe.instance;
        }
        // Assignments are discarded; the property always reads the shared globe instance.
        set {}
    }
    /// <summary>
    /// Set by StartGame to the smaller of the pool size and maxWanted; ProgressGame ends the game
    /// once attempts reach it.
    /// </summary>
    public int maxAttempts { get; set; }
    public int maxWanted {get;set;}
    private int attempts;

    [HideInInspector]
    public Listenable<int> score = new Listenable<int>();

    public GoogleAnalyticsV3 googleAnalytics;

    [SerializeField]
    private TextAsset infoFile;

    [SerializeField]
    private WorldRotator rotator;
    [SerializeField]
    private UI ui;

    [SerializeField]
    private Color highlightColor;
    [SerializeField]
    private Color incorrectColor;
    [SerializeField]
    private bool highlightCorrect;

    [InspectorShowIf("highlightCorrect")]
    [SerializeField]
    private AnimationCurve highlightCurve;
    [InspectorShowIf("highlightCorrect")]
    [SerializeField, InspectorRange(0,5)]
    private float highlightDuration;

    /// <summary>
    /// Keyed by lowercase country name; First is the row from the info file and Second the matching
    /// globe country, which stays null when the globe has no such country.
    /// </summary>
    private Dictionary<string, Tuple<CountryInfo, WPM.Country>> countries;
    /// <summary>
    /// Holds the same CountryInfo objects grouped by difficulty; a difficulty with no row in the
    /// file has no key, so every difficulty played must have at least one row.
    /// </summary>
    private Dictionary<Difficulty, List<CountryInfo>> countryDifficulties;
    /// <summary>
    /// The countries still to be asked this game; each round removes its pick, so no country is
    /// asked twice.
    /// </summary>
    private List<CountryInfo> validCountries;

    /// <summary>
    /// Bit mask of active continents; All sets the low five bits, so every continent flag in that
    /// range starts enabled.
    /// </summary>
    private int continentMask = (int)Continent.All;

    private Difficulty difficulty;
    private Type gameType;
    /// <summary>
    /// When the current question was posed; the answer time is logged in whole seconds because the
    /// difference is cast to long.
    /// </summary>
    private float lastTime;

    private CountryInfo focusedCountry;

    void Start() {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        ReadInfoFile();
        // Taps that hit no UI element go to the rotator, which is how globe clicks reach the game.
        UICamera.fallThrough = rotator.gameObject;
    }
    
    public void SetDifficulty(Difficulty difficulty) {
        this.difficulty = difficulty;
        SetMaxWanted();
    }

    /// <summary>
    /// Maps difficulty to the wanted number of rounds: Beginner 15, Intermediate 25, Advanced 40;
    /// any other value leaves maxWanted unchanged.
    /// </summary>
    private void SetMaxWanted()
    {
        if (difficulty == Difficulty.Beginner)
        {
            maxWanted = 15;
        }
        else if (difficulty == Difficulty.Intermediate)
        {
            maxWanted = 25;
        }
        else if (difficulty == Difficulty.Advanced)
        {
            maxWanted = 40;
        }
    }

    public void SetGameType(Type gameType){
        this.gameType = gameType;
    }

    public void SetContinent(Continent c){
        // Replaces the whole mask, unlike AddContinent and RemoveContinent, which change single
        // flags.
        this.continentMask = (int)c;
    }

    public void AddContinent(Continent c){
        continentMask = ContinentHelper.SetContinentActive(continentMask,c);
    }

    public void RemoveContinent(Continent c){
        // Clears only c's bits: a mask of 0b11111 with c = 0b00100 becomes 0b11011.
        int t = ~(int)c;
        continentMask = continentMask & t; 
    }

    public Difficulty GetDifficulty() {
        return this.difficulty;
    }
    public Type GetGameType() {
        return this.gameType;
    }
    public int GetContinent() {
        return continentMask;
    }

    public WorldRotator GetWorld() {
        return rotator;
    }

    public UI GetUI() {
        return ui;
    }

    public void StartGame() {
        this.score.value = 0;
        attempts = 0;
        
        //Conquer Mode Needs Some Custom Initialization
        if (gameType == Type.ConquerFindCountry || gameType == Type.ConquerNameCountry) {
            // The Conquer level's settings replace type, difficulty and continent, so values set
            // by the caller before StartGame are ignored in this mode.
            int c = ConquerMode.GetLevel();
            SetGameType(ConquerMode.GetConquerMode(c));
            SetDifficulty(ConquerMode.GetConquerDifficulty(c));
            SetContinent(ConquerMode.GetConquerContinent(c));
        }
        LoadValidCountries();

        // For example, 12 playable countries at Beginner with maxWanted 15 give 12 rounds.
        if (validCountries.Count < maxWanted) {
            maxAttempts = validCountries.Count;
        } else {
            maxAttempts = maxWanted;
        }

        // Reseeds Unity's shared random generator from real time times 10000, so each game draws a
        // different order.
        Random.seed = (int)(RealTime.time*10000);
        ProgressGame();
    }

    public void ResetCountryColor() {
        if (focusedCountry != null)
        {
            globe.ToggleCountrySurface(focusedCountry.name, false, Color.white);
        }
    }

    public void ExitGame(){
        Application.Quit();
    }

    public void ProgressGame() {
        // The game also ends early if the pool runs dry; both plain modes show the normal dialog,
        // and every other type shows the Conquer dialog.
        if (attempts >= maxAttempts || validCountries.Count == 0) {
            if (gameType == Type.FindTheCountry || gameType == Type.NameTheCountry) {
                ui.ShowGameCompleteDialog(score.value, attempts);
            }
            else
            {
                ui.ShowConquerCompleteDialog(score.value, attempts);   
            }
            // Clearing the click handler stops globe clicks from opening a confirm after the game
            // is over.
            rotator.onCountryClick = null;
            return;
        }

        GetWorld().StopPassiveRotateOnMove();
        lastTime = Time.time;

        // The upper bound of the int Range is exclusive, so the index always falls inside the
        // list.
        int selectedCountry = Random.Range(0, validCountries.Count);
        focusedCountry = validCountries[selectedCountry];
        validCountries.RemoveAt(selectedCountry);

        // The Default type matches neither branch, so no round is set up for it.
        if (gameType == Type.FindTheCountry || gameType == Type.ConquerFindCountry) {
            SetUpFindCountry();
        }
        else if (gameType == Type.NameTheCountry || gameType == Type.ConquerNameCountry) {
            SetUpNameCountry();
        }
    }

    private void SetUpFindCountry() {
        rotator.onCountryClick = OpenCountryComfirm;
        ui.SetFindCountrySideBar(focusedCountry.name);
    }
    /// <summary>
    /// Name rounds turn off globe clicks and highlight the target. The fly-to handler is added
    /// before CloseSideBar so it is in place when the close fires, and the name sidebar opens only
    /// after the camera reaches the country. Each handler is one-shot.
    /// </summary>
    private void SetUpNameCountry() {
        rotator.onCountryClick = null;
        globe.ToggleCountrySurface(focusedCountry.name, true, highlightColor);
        EventDelegate.Add(ui.sideBarClosed, () => rotator.FlyToCountry(focusedCountry.name,true), true);
        ui.CloseSideBar();
        EventDelegate.Add(rotator.onCountryFocused, () =>
        {
            ui.SetNameCountrySideBar();
            ui.OpenSideBar();
        }, true);
    }

    /// <summary>
    /// Disables further clicks and freezes the rotator while a confirm is pending, fades the
    /// clicked country from transparent highlight to full highlight over half a second, and opens
    /// the confirm dialog once the flight to that country finishes.
    /// </summary>
    private void OpenCountryComfirm(WPM.Country c) {
        rotator.onCountryClick = null;
        rotator.Freeze();

        int index = GetCountryIndex(c.name);

        Color baseline = new Color(highlightColor.r,highlightColor.g,highlightColor.b,0);
        Utils.For(this, .5f, (float v) =>
        {
            globe.ToggleCountrySurface(index, true, Color.Lerp(baseline, highlightColor, v));
        });
        EventDelegate.Add(rotator.onCountryFocused, () => ui.OpenCountryConfirm(c), true);
        rotator.FlyToCountry(c.name, false);
    }

    /// <summary>
    /// Undoes OpenCountryComfirm: rotation and clicks come back, the highlight fades to
    /// transparent, and the surface is switched off when v reaches 1.
    /// </summary>
    public void CountryCanceled(WPM.Country c) {
        rotator.Unfreeze();
        rotator.onCountryClick = OpenCountryComfirm;

        int index = GetCountryIndex(c.name);

        Color baseline = new Color(highlightColor.r,highlightColor.g,highlightColor.b,0);
        Utils.For(this, .5f, (float v) =>
        {
            globe.ToggleCountrySurface(index, true, Color.Lerp(highlightColor, baseline, v));
            if (v >= 1) {
                globe.ToggleCountrySurface(index, false, Color.white);
            }
        });
    }

    public void CountryClicked(WPM.Country c) {
        rotator.Unfreeze();
        rotator.onCountryClick = null;
        // Find rounds log their timing here, which is why InputComplete logs only for name rounds.
        googleAnalytics.LogTiming("Answer Duration", (long)(Time.time - lastTime), "Find the Country", "Find the Country - "+focusedCountry.name);
        InputComplete(c.name, true);
    }

    public void InputComplete(string inputedName, bool findCountry = false) {
        // The comparison ignores case, so "france" matches "France".
        bool correct = inputedName.Equals(focusedCountry.name,StringComparison.OrdinalIgnoreCase);
        if (correct) {
            this.score.value++;
        }

        if (!findCountry) {
            googleAnalytics.LogTiming("Answer Duration", (long)(Time.time - lastTime), "Name the Country", "Name the Country - "+focusedCountry.name);
        }

        // In a find round with highlighting on, i is the target and o the pick. For a correct
        // answer, v is held at 0.5 or above, so the curve starts from its midpoint and the target
        // never passes through the faded start. For a wrong answer, the target fades in while the
        // pick shifts from highlight to the incorrect color in the first half and from transparent
        // to the incorrect color in the second. Both surfaces are switched off when v reaches 1.
        if (findCountry && highlightCorrect) {
            int i = GetCountryIndex(focusedCountry.name);
            int o = GetCountryIndex(inputedName);
            Color off = new Color(highlightColor.r,highlightColor.g,highlightColor.b,0);
            Color incorrect = new Color(incorrectColor.r,incorrectColor.g,incorrectColor.b,0); 
            Utils.For(this, highlightDuration, (float v) =>
            {
                float f;
                if (correct)
                {
                    //Don't transition to white, just stay at highlight
                    if (v < .5)
                    {
                        v = .5f;
                    }
                    f = highlightCurve.Evaluate(v);
                    globe.ToggleCountrySurface(i, true, Color.Lerp(off, highlightColor, f));
                }
                else
                {
                    f = highlightCurve.Evaluate(v);
                    globe.ToggleCountrySurface(i, true, Color.Lerp(off, highlightColor, f));
                    if (v < .5f) {
                        globe.ToggleCountrySurface(o, true, Color.Lerp(highlightColor, incorrectColor, f));
                    } else {
                        globe.ToggleCountrySurface(o, true, Color.Lerp(incorrect, incorrectColor, f));
                    }
                }
                if (v >= 1) {
                    globe.ToggleCountrySurface(i, false, Color.white);
                    globe.ToggleCountrySurface(o, false, Color.white);
                }
            });
        } else {
            // Every other answer just removes the target's surface, which clears the highlight a
            // name round put on.
            globe.ToggleCountrySurface(focusedCountry.name, false, Color.white);
        }

        if (gameType == Type.FindTheCountry || gameType == Type.ConquerFindCountry) {
            // Find rounds describe the country the player picked, not the target; ci stays null
            // when the pick has no row in the table.
            CountryInfo ci = null;
            foreach (var c in this.countries) {
                if (c.Key.Equals(inputedName,StringComparison.OrdinalIgnoreCase)) {
                    ci = c.Value.First;
                }
            }
            ui.ShowCompleteDialog(correct, ci);

        } else if (gameType == Type.NameTheCountry || gameType == Type.ConquerNameCountry) {
            ui.ShowCompleteDialog(correct, focusedCountry);
        }

        // Counted after the dialog is shown; ProgressGame compares this against maxAttempts.
        attempts++;
    }

    /// <summary>
    /// Linear, case-insensitive search over the globe's country list; returns -1 when no country
    /// has that name.
    /// </summary>
    public int GetCountryIndex(string name) {
        for (int i = 0; i < globe.countries.Count; i++) {
            if (globe.countries[i].name.Equals(name,StringComparison.OrdinalIgnoreCase)) {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// The name is lowercased to match the dictionary keys; returns false without opening anything
    /// when the country has no row.
    /// </summary>
    public bool OpenWiki(string name) {
        if (this.countries.ContainsKey(name.ToLower())) {
            string url = "https://en.m.wikipedia.org/wiki/"+this.countries[name.ToLower()].First.wikiString;
            Application.OpenURL(url);
            return true;
        }
        return false;
    }

    /// <summary>
    /// The pool is cumulative: Intermediate, for example, gets the Beginner and Intermediate lists.
    /// The filter then works in place and moves the index only when it keeps an entry, so a removal
    /// never skips the next one.
    /// </summary>
    private void LoadValidCountries() {
        this.validCountries = new List<CountryInfo>();

        Difficulty d = Difficulty.Beginner;
        while (true) {
            validCountries.AddRange(this.countryDifficulties[d]);
            if (d == difficulty) {
                break;
            }
            d++;
        }

        for (int i = 0; i < validCountries.Count; ) {
            if (ContinentHelper.IsContinentActive(continentMask, this.countries[validCountries[i].name.ToLower()].First.continentMask)) {
                i++;
            } else {
                validCountries.RemoveAt(i);
            }
        }
    }

    private void ReadInfoFile() {
        countries = new Dictionary<string, Tuple<CountryInfo, WPM.Country>>();
        this.countryDifficulties = new Dictionary<Difficulty, List<CountryInfo>>();

        string[] lines = this.infoFile.text.Split('\n');
        for (int i = 1; i < lines.Length; i++) {
            if (!string.IsNullOrEmpty(lines[i].Trim())){//check for whitespace and null
                // Trim also drops the carriage return that splitting a CRLF file on '\n' leaves at
                // each line's end.
                CountryInfo c = new CountryInfo(lines[i].Trim());

                countries.Add(c.name.ToLower(), new Tuple<CountryInfo, WPM.Country>(c, null));

                if (!countryDifficulties.ContainsKey(c.difficulty)) {
                    countryDifficulties.Add(c.difficulty, new List<CountryInfo>());
                }
                countryDifficulties[c.difficulty].Add(c);

            }
        }
        foreach (var country in WPM.WorldMapGlobe.instance.countries) {
            if (!countries.ContainsKey(country.name.ToLower())) {
                Debug.LogError("You missed the country: " + country.name + " when building "+this.infoFile.name);
                continue;
            }
            countries[country.name.ToLower()] = new Tuple<CountryInfo, WPM.Country>(countries[country.name.ToLower()].First, country);
            //Get the continent mask
            countries[country.name.ToLower()].First.continentMask = ContinentHelper.GetMaskFromString(country.continent);
        }
    }

    [ContextMenu("Reset Prefs")]
    private void ResetPrefs() {
        PlayerPrefs.DeleteAll();
        PlayerPrefs.Save();
    }

    public void ResetTrophies() {
        Trophy.ResetTrophies();
    }

    public void ClearPro() {
        StoreController.ClearPro();
    }

    /// <summary>
    /// The answer goes in first, then up to two countries from its own difficulty, then countries
    /// from random difficulties until the list holds number entries; a difficulty that runs dry is
    /// dropped from the draw. With number below 3 the list can still hold three, because the first
    /// loop does not check number. The result is shuffled so the answer's position varies.
    /// </summary>
    public List<CountryInfo> GetRandomCountries(int number) {
        List<CountryInfo> countries = new List<CountryInfo>(number);

        Random.seed = (int)(10000 * RealTime.time);

        countries.Add(focusedCountry);

        // Fresh lists without the answer, so RemoveAt below leaves countryDifficulties whole; an
        // answer without a continent mask draws from every continent.
        var countriesCopy = new Dictionary<Difficulty,List<CountryInfo>>();
        foreach (var pair in countryDifficulties) {
            countriesCopy.Add(pair.Key, pair.Value.Where(c => (focusedCountry.continentMask == 0 || (c.continentMask & focusedCountry.continentMask) > 0) && c != this.focusedCountry).ToList());
        }

        for (int i = 0; i < 2; i++) {
            if (countriesCopy[focusedCountry.difficulty].Count == 0) {
                break;
            }
            int selectedCountry = Random.Range(0, countriesCopy[focusedCountry.difficulty].Count);
            countries.Add(countriesCopy[focusedCountry.difficulty][selectedCountry]);
            countriesCopy[focusedCountry.difficulty].RemoveAt(selectedCountry);
        }

        List<Difficulty> otherDifficulties = new List<Difficulty>();
        otherDifficulties.Add(Difficulty.Beginner);
        otherDifficulties.Add(Difficulty.Intermediate);
        otherDifficulties.Add(Difficulty.Advanced);

        int selection;
        for (int i = countries.Count; i < number; ) {
            selection = Random.Range(0, otherDifficulties.Count);
            if (countriesCopy[otherDifficulties[selection]].Count == 0) {
                otherDifficulties.RemoveAt(selection);
                continue;
            }
            int selectedCountry = Random.Range(0, countriesCopy[otherDifficulties[selection]].Count);
            countries.Add(countriesCopy[otherDifficulties[selection]][selectedCountry]);
            countriesCopy[otherDifficulties[selection]].RemoveAt(selectedCountry);
            i++;
        }

        Utils.Shuffle(countries);

        return countries;
    }

    public List<CountryInfo> GetCountries(Difficulty diff)
    {
        // Returns a copy, so callers can remove entries without changing the grouped lists.
        return new List<CountryInfo>(this.countryDifficulties[diff]);
    }

    /// <summary>
    /// Returns null for an empty mask; otherwise keeps countries sharing at least one continent bit
    /// with it, using the same in-place filter as LoadValidCountries.
    /// </summary>
    public List<CountryInfo> GetCountries(Difficulty diff, int continentMask) {
        if (continentMask == 0) {
            return null;
        }
        List<CountryInfo> countries = GetCountries(diff);
        for (int i = 0; i < countries.Count; ) {
            if ((countries[i].continentMask & continentMask) > 0) {
                i++;
            } else {
                countries.RemoveAt(i);
            }
        }
        return countries;
    }
}
