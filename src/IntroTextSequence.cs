/*
 * Plays three captions one after another once the menu reports that the game has started; each
 * caption waits a delay, fades in, holds and fades out. Update polls the menu manager to catch
 * that start, schedules StartSequence after initialDelay, and then copies the pause menu's state
 * into isPaused each frame. The PlaySequence coroutine stops its timer while isPaused is set, so
 * pausing freezes whichever phase is running. Completion or SkipSequence sets sequenceCompleted,
 * after which Update stops polling and the sequence cannot start again.
 */
using System.Collections;
using UnityEngine;
using TMPro;

/// <summary>
/// Secuencia de textos de introducción en Zombie Lake.
/// </summary>
public class IntroTextSequence : MonoBehaviour
{
    /// <summary>
    /// Each may be left unassigned; the sequence then skips that caption's fade and hold but still
    /// waits out its delay.
    /// </summary>
    [Header("Referencias - 3 Textos independientes")]
    [SerializeField] private TextMeshProUGUI textNarrative;
    [SerializeField] private TextMeshProUGUI textMission;
    [SerializeField] private TextMeshProUGUI textControls;

    [Header("Textos")]
    [TextArea(5, 10)]
    [SerializeField] private string narrativeMessage = 
        "Girly está a oscuras en una calurosa y solitaria noche.\n" +
        "Necesita una antorcha para recorrer Zombie Lake.\n" +
        "La concha mágica vibra cuando se aproxima y,\n" +
        "aunque los sonidos le guiarán,\n" +
        "no son lo único que merodea entre las sombras...";
    
    [TextArea(3, 6)]
    [SerializeField] private string missionMessage = 
        "RECORRE ZOMBIE LAKE\nEN BUSCA DE LA CONCHA MÁGICA Y LA ANTORCHA";
    
    [TextArea(3, 6)]
    [SerializeField] private string controlsMessage = 
        "PULSA ESC PARA VER CONTROLES Y AJUSTAR EL AUDIO";

    /// <summary>
    /// All times are seconds of Time.deltaTime counted only while not paused. With the defaults
    /// each caption is on screen for 1.5 + 4 + 1.5 = 7 seconds, and the whole run after
    /// StartSequence takes 2 + 7 + 1 + 7 + 1 + 7 = 25 seconds.
    /// </summary>
    [Header("Tiempos - Texto Narrativo")]
    [SerializeField] private float narrativeDelay = 2f;
    [SerializeField] private float narrativeFadeIn = 1.5f;
    [SerializeField] private float narrativeDisplay = 4f;
    [SerializeField] private float narrativeFadeOut = 1.5f;

    [Header("Tiempos - Texto Misión")]
    [SerializeField] private float missionDelay = 1f;
    [SerializeField] private float missionFadeIn = 1.5f;
    [SerializeField] private float missionDisplay = 4f;
    [SerializeField] private float missionFadeOut = 1.5f;

    [Header("Tiempos - Texto Controles")]
    [SerializeField] private float controlsDelay = 1f;
    [SerializeField] private float controlsFadeIn = 1.5f;
    [SerializeField] private float controlsDisplay = 4f;
    [SerializeField] private float controlsFadeOut = 1.5f;

    /// <summary>
    /// This is the wait, done through Invoke, between the game becoming active and StartSequence;
    /// the isPaused flag does not hold it back.
    /// </summary>
    [Header("Configuración")]
    [SerializeField] private float initialDelay = 1f;
    
    /// <summary>
    /// Start fills these with FindObjectOfType when they are left empty. Without a MenuManager,
    /// Update never schedules the sequence, so it runs only if StartSequence is called directly.
    /// </summary>
    [Header("Referencias a Managers")]
    [SerializeField] private MenuManager menuManager;
    [SerializeField] private PauseMenuManager pauseMenuManager;

    // Estados de la secuencia
    private enum SequenceState
    {
        Idle,
        NarrativeFadeIn,
        NarrativeDisplay,
        NarrativeFadeOut,
        MissionDelay,
        MissionFadeIn,
        MissionDisplay,
        MissionFadeOut,
        ControlsDelay,
        ControlsFadeIn,
        ControlsDisplay,
        ControlsFadeOut,
        Completed
    }

    /// <summary>
    /// stateTimer is advanced only by the sequence coroutine, which resets it on every state change.
    /// </summary>
    private SequenceState currentState = SequenceState.Idle;
    private float stateTimer = 0f;
    /// <summary>
    /// Copy of the pause menu state, refreshed by Update; every wait loop in PlaySequence checks it
    /// before advancing stateTimer.
    /// </summary>
    private bool isPaused = false;
    /// <summary>
    /// Set when Update first sees the game active, so the Invoke is scheduled only on that
    /// transition and not every frame. It is cleared again on completion or skip.
    /// </summary>
    private bool gameIsActive = false;
    /// <summary>
    /// Once true, Update stops polling, StartSequence returns early and no caption plays again;
    /// nothing in this class clears it.
    /// </summary>
    private bool sequenceCompleted = false;
    /// <summary>
    /// Non-null from StartSequence until the coroutine finishes or SkipSequence stops it.
    /// </summary>
    private Coroutine sequenceCoroutine;

    void Start()
    {
        // Inicializar todos los textos a transparente y desactivados
        InitializeText(textNarrative);
        InitializeText(textMission);
        InitializeText(textControls);
        
        // Buscar el MenuManager y PauseMenuManager si no están asignados
        if (menuManager == null)
        {
            menuManager = FindObjectOfType<MenuManager>();
        }
        
        if (pauseMenuManager == null)
        {
            pauseMenuManager = FindObjectOfType<PauseMenuManager>();
        }
    }

    void InitializeText(TextMeshProUGUI text)
    {
        if (text != null)
        {
            text.alpha = 0f;
            text.gameObject.SetActive(false);
        }
    }

    void Update()
    {
        // Verificar si el juego ha comenzado (cuando el MenuManager activa el juego)
        if (menuManager != null && !sequenceCompleted)
        {
            bool isGameActive = menuManager.IsGameActive();
            
            // Si el juego acaba de activarse y no hemos iniciado la secuencia
            if (isGameActive && !gameIsActive)
            {
                gameIsActive = true;
                currentState = SequenceState.Idle; // Reset state
                // Invoke calls StartSequence by name after initialDelay seconds; the early return
                // skips the pause check for this frame.
                Invoke("StartSequence", initialDelay);
                return;
            }
        }
        
        // Verificar si el menú de pausa está activo
        if (pauseMenuManager != null && gameIsActive && !sequenceCompleted)
        {
            // Pause is tracked only between game start and completion; isPaused keeps its last
            // value afterwards.
            bool currentPauseState = pauseMenuManager.IsPaused();
            if (currentPauseState != isPaused)
            {
                isPaused = currentPauseState;
            }
        }
    }

    public void StartSequence()
    {
        // This also covers a pending Invoke that fires after SkipSequence has already run: the
        // call then does nothing.
        if (sequenceCompleted)
            return;
            
        sequenceCoroutine = StartCoroutine(PlaySequence());
    }

    IEnumerator PlaySequence()
    {
        // TEXTO 1: Narrativo
        currentState = SequenceState.NarrativeFadeIn;
        stateTimer = 0f;
        
        // Esperar delay inicial para el texto narrativo
        while (stateTimer < narrativeDelay)
        {
            // While paused the loop still yields each frame but the timer stands still, so a pause
            // of any length adds that much real time without shortening the delay.
            if (!isPaused)
            {
                stateTimer += Time.deltaTime;
            }
            yield return null;
        }

        // Mostrar texto narrativo
        if (textNarrative != null)
        {
            textNarrative.text = narrativeMessage;
            textNarrative.gameObject.SetActive(true);
            
            // Fade In Narrativo
            currentState = SequenceState.NarrativeFadeIn;
            stateTimer = 0f;
            while (stateTimer < narrativeFadeIn)
            {
                if (!isPaused)
                {
                    stateTimer += Time.deltaTime;
                    // Example: with narrativeFadeIn at 1.5 and stateTimer at 0.75, alpha is 0.5,
                    // and paused frames leave alpha where it was. On the last frame stateTimer may
                    // pass the duration, and Lerp clamps the ratio to 1.
                    textNarrative.alpha = Mathf.Lerp(0f, 1f, stateTimer / narrativeFadeIn);
                }
                yield return null;
            }
            // Needed when narrativeFadeIn is zero or negative: the loop is skipped and alpha would
            // otherwise stay 0.
            textNarrative.alpha = 1f;

            // Display Narrativo
            currentState = SequenceState.NarrativeDisplay;
            stateTimer = 0f;
            while (stateTimer < narrativeDisplay)
            {
                if (!isPaused)
                {
                    stateTimer += Time.deltaTime;
                }
                yield return null;
            }

            // Fade Out Narrativo
            currentState = SequenceState.NarrativeFadeOut;
            stateTimer = 0f;
            while (stateTimer < narrativeFadeOut)
            {
                if (!isPaused)
                {
                    stateTimer += Time.deltaTime;
                    textNarrative.alpha = Mathf.Lerp(1f, 0f, stateTimer / narrativeFadeOut);
                }
                yield return null;
            }
            // The caption is turned off after fading so the next one appears alone. The mission
            // and controls blocks below repeat the same delay, fade-in, hold and fade-out pattern
            // with their own fields.
            textNarrative.alpha = 0f;
            textNarrative.gameObject.SetActive(false);
        }

        // TEXTO 2: Misión
        currentState = SequenceState.MissionDelay;
        stateTimer = 0f;
        
        while (stateTimer < missionDelay)
        {
            if (!isPaused)
            {
                stateTimer += Time.deltaTime;
            }
            yield return null;
        }

        // Mostrar texto de misión
        if (textMission != null)
        {
            textMission.text = missionMessage;
            textMission.gameObject.SetActive(true);
            
            // Fade In misión
            currentState = SequenceState.MissionFadeIn;
            stateTimer = 0f;
            while (stateTimer < missionFadeIn)
            {
                if (!isPaused)
                {
                    stateTimer += Time.deltaTime;
                    textMission.alpha = Mathf.Lerp(0f, 1f, stateTimer / missionFadeIn);
                }
                yield return null;
            }
            textMission.alpha = 1f;

            // Display misión
            currentState = SequenceState.MissionDisplay;
            stateTimer = 0f;
            while (stateTimer < missionDisplay)
            {
                if (!isPaused)
                {
                    stateTimer += Time.deltaTime;
                }
                yield return null;
            }

            // Fade Out misión
            currentState = SequenceState.MissionFadeOut;
            stateTimer = 0f;
            while (stateTimer < missionFadeOut)
            {
                if (!isPaused)
                {
                    stateTimer += Time.deltaTime;
                    textMission.alpha = Mathf.Lerp(1f, 0f, stateTimer / missionFadeOut);
                }
                yield return null;
            }
            textMission.alpha = 0f;
            textMission.gameObject.SetActive(false);
        }

        // TEXTO 3: Controles
        currentState = SequenceState.ControlsDelay;
        stateTimer = 0f;
        
        while (stateTimer < controlsDelay)
        {
            if (!isPaused)
            {
                stateTimer += Time.deltaTime;
            }
            yield return null;
        }

        // Mostrar texto de controles
        if (textControls != null)
        {
            textControls.text = controlsMessage;
            textControls.gameObject.SetActive(true);
            
            // Fade In controles
            currentState = SequenceState.ControlsFadeIn;
            stateTimer = 0f;
            while (stateTimer < controlsFadeIn)
            {
                if (!isPaused)
                {
                    stateTimer += Time.deltaTime;
                    textControls.alpha = Mathf.Lerp(0f, 1f, stateTimer / controlsFadeIn);
                }
                yield return null;
            }
            textControls.alpha = 1f;

            // Display controles
            currentState = SequenceState.ControlsDisplay;
            stateTimer = 0f;
            while (stateTimer < controlsDisplay)
            {
                if (!isPaused)
                {
                    stateTimer += Time.deltaTime;
                }
                yield return null;
            }

            // Fade Out controles
            currentState = SequenceState.ControlsFadeOut;
            stateTimer = 0f;
            while (stateTimer < controlsFadeOut)
            {
                if (!isPaused)
                {
                    stateTimer += Time.deltaTime;
                    textControls.alpha = Mathf.Lerp(1f, 0f, stateTimer / controlsFadeOut);
                }
                yield return null;
            }
            textControls.alpha = 0f;
            textControls.gameObject.SetActive(false);
        }

        // Secuencia completada
        currentState = SequenceState.Completed;
        // These are the same flags SkipSequence sets, so both ways of ending leave the object
        // completed, inactive and not playing.
        sequenceCompleted = true;
        gameIsActive = false;
        sequenceCoroutine = null;
    }

    // Método para detener la secuencia
    public void SkipSequence()
    {
        if (sequenceCoroutine != null)
        {
            // StopCoroutine halts the coroutine at its current yield, so the captions keep
            // whatever alpha they had until HideAllTexts clears them.
            StopCoroutine(sequenceCoroutine);
            sequenceCoroutine = null;
        }

        // Ocultar todos los textos
        HideAllTexts();
        
        sequenceCompleted = true;
        gameIsActive = false;
        currentState = SequenceState.Completed;
    }
    
    /// <summary>
    /// Resets each assigned caption to zero alpha and inactive, the same state InitializeText
    /// leaves it in.
    /// </summary>
    private void HideAllTexts()
    {
        if (textNarrative != null)
        {
            textNarrative.alpha = 0f;
            textNarrative.gameObject.SetActive(false);
        }
        if (textMission != null)
        {
            textMission.alpha = 0f;
            textMission.gameObject.SetActive(false);
        }
        if (textControls != null)
        {
            textControls.alpha = 0f;
            textControls.gameObject.SetActive(false);
        }
    }

    // Método para verificar si está jugando
    public bool IsPlaying()
    {
        // False during the initialDelay wait before StartSequence runs, and false again after
        // completion or a skip.
        return sequenceCoroutine != null;
    }
    
    // Método para verificar si ha terminado
    public bool IsCompleted()
    {
        // Callers can use this instead of IsPlaying to tell a finished run from one not yet
        // started, since IsPlaying is false in both cases.
        return sequenceCompleted;
    }
}
