using UnityEngine;

/// <summary>
/// classe qui permet de lancer la vibration d'une manette.
/// Le bouton fonctionne en 2 phases :
/// 1- Une premiere phase de couleur en rouge ou on voit la progression du bouton de 0 à 5. EN meme temps un rumble fonctionne sur la manette.
/// 2- Une deuxieme phase on le declenche le bouton. pu un retour sur la couleur noir et on rejoue le rumble a 0
/// en meme temps un evenement s'est declenché
/// </summary>
class RumbleButton : HotSpot2
{
    // enum a quatre états sur la facon ou est lancé le rumble et l'evenement
    public enum ButtonBehaviour { None, Click, RumbleOnly, ClickAndRumble }

    /// <summary>
    /// Overwritten in Awake by StartBehaviour; set Behaviour to change the mode at runtime.
    /// </summary>
    protected RumbleButton.ButtonBehaviour currentBehaviour = RumbleButton.ButtonBehaviour.ClickAndRumble;

    public RumbleButton.ButtonBehaviour StartBehaviour = RumbleButton.ButtonBehaviour.ClickAndRumble;

    public RumbleButton.ButtonBehaviour Behaviour
    {
        get
        {
            return this.currentBehaviour;
        }
        set
        {
            this.currentBehaviour = value;
        }
    }

    //The color of the completion bar when it is turning
    public Color fillingColor = new Color(1, 0, 0, 0.5f);

    // le temps que dure le rumble
    internal float fillElapsed;

    //temps de remplisage du composant rempli
    internal float fillThreshold = 5;

    //Speed*Time.deltatime = rythm of filling
    internal float fillSpeed = 4;
    //Le temps qui separe le départ du rumble et la fin de l'evenement
    internal float pressScale = 3;

    // sprite du texte de selection
    private UISprite sprite;

    public AudioClip soundToPlay;

    public System.Collections.Generic.List<EventDelegate> onClick = new System.Collections.Generic.List<EventDelegate>();

    /// <summary>
    /// static event of the rumble buttons
    /// </summary>
    internal static event System.Action<RumbleButton> Registered;

    /// <summary>
    /// function which is called when the object start
    /// </summary>
    public void Awake()
    {
        // StartBehaviour is read only here, so editing it after Awake has no effect.
        this.Behaviour = this.StartBehaviour;
        this.hotSpotGenre = EHotSpotGenre.Rumbly;
        this.HotSpotStatus = EHotSpotState.Available;
        // Needs a UISprite on this GameObject, because Reset and Update use it without a null
        // check.
        this.sprite = base.gameObject.GetComponent<UISprite>();
        this.InitializeHotSpot();
    }

    /// <summary>
    /// function which reset the value of the button
    /// </summary>
    public void Reset()
    {
        // Back to Available with an empty bar, HotSpotID -1 and a black half-transparent sprite,
        // so the button can fill and fire again.
        this.fillElapsed = 0;
        this.HotSpotStatus = HotSpot2.EHotSpotState.Available;
        this.HotSpotID = -1;
        this.sprite.color = new Color(0, 0, 0, 0.5f);
    }

    /// <summary>
    /// function which is called every frame
    /// </summary>
    public override void Update()
    {
        // Only the rumble modes fill by focus. With fillThreshold 5 and fillSpeed 4, staying
        // Triggering fills the bar in 5 / 4 = 1.25 s, and losing focus drains it at the same rate.
        if (this.currentBehaviour == RumbleButton.ButtonBehaviour.ClickAndRumble || this.currentBehaviour == RumbleButton.ButtonBehaviour.RumbleOnly)
        {
            //Call the method in the parent of this class
            base.Update();

            //if the state of the button is triggerred
            if (this.HotSpotStatus == EHotSpotState.Triggering)
            {
                //increase the size button
                this.transform.localScale = Vector3.Lerp(Vector3.one, new Vector3(3, 3, 3), 0.1f);

                //and if the timer is not finish
                if (this.fillElapsed < this.fillThreshold)
                {
                    //we start the rumble timer
                    this.fillElapsed += Time.deltaTime * this.fillSpeed;

                    //we change the color of the button to red
                    this.sprite.color = this.fillingColor;
                }
                else
                {
                    //else if the timer is finish, we execute the function which active the event
                    this.activateAndReset();
                }
            }
            else if (this.HotSpotStatus == EHotSpotState.Available)
            {
                //if the state of the button is available but the timer isn't finish
                if (this.fillElapsed > 0)
                {
                    //we start the countdown
                    this.fillElapsed -= Time.deltaTime * this.fillSpeed;
                }
                else
                {
                    //we lost the focus on the button, and the countdown is finish
                    //so we decrease the size of the button
                    this.transform.localScale = Vector3.Lerp(this.transform.localScale, Vector3.one, 0.1f);
                }
            }

            //finnaly we change the fill amount of the button
            this.sprite.fillAmount = this.fillElapsed / this.fillThreshold;
        }
        else
        {
            // Click and None ease back toward unit scale by 5% of the remaining gap each frame.
            this.transform.localScale = Vector3.Lerp(this.transform.localScale, Vector3.one, 0.05f);
        }
    }

    /// <summary>
    /// function which execute the event, the sound and reset the button
    /// </summary>
    protected void activateAndReset()
    {
        //we execute the event of the button
        EventDelegate.Execute(onClick);
        //we increase the size of the button
        this.transform.localScale = Vector3.Lerp(Vector3.one, new Vector3(3, 3, 3), 0.1f);
        this.fillElapsed = this.fillThreshold;
        // we play the sound
        if (soundToPlay != null)
        {
            NGUITools.PlaySound(soundToPlay, 1f, 1f);
        }
        // Reset sets fillElapsed back to 0, so the bar is empty on the next Update.
        this.Reset();
    }

    /// <summary>
    /// function which is called if the script is disabled
    /// </summary>
    private void OnDisable()
    {
        // A button disabled while enlarged comes back at normal size.
        base.transform.localScale = Vector3.one;
    }

    /// <summary>
    /// Click modes fire at once, without the fill. A click while not Available, such as during
    /// Triggering, is ignored.
    /// </summary>
    private void OnClick()
    {
        if (this.currentBehaviour == RumbleButton.ButtonBehaviour.ClickAndRumble || this.currentBehaviour == RumbleButton.ButtonBehaviour.Click)
        {
            if (this.HotSpotStatus == EHotSpotState.Available)
            {
                this.activateAndReset();
            }
        }
    }
}
