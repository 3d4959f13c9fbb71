/*
 * Slides the free-spin panel into view while the player has free spins and out when none remain,
 * with the count on its label. Start applies the stored count once; after that, the player's
 * free-spin event drives the panel.
 */
using UnityEngine;

public class UIFreeSpinManager : MonoBehaviour 
{
    public Transform panelFreeSpin;
    public Vector3 show_position;
    public Vector3 hide_position;
    public UILabel labelFreeSpins;

    private bool is_visible;

    void Awake()
    {
        Player.onFreeSpinCountChanged += OnFreeSpinsCountChaged;
    }

    void Start()
    {
        OnFreeSpinsCountChaged(World.player.get_free_spins_count());
    }

    void OnFreeSpinsCountChaged(int count)
    {
        Show(count > 0);

        labelFreeSpins.text = "free: "+count.ToString();
        
    }

    //Hide or Show Panel
    void Show(bool show)
    {
        is_visible = show;

        TweenPosition.Begin(panelFreeSpin.gameObject, 0.5f, show ? show_position : hide_position);
    }
    
    void OnDestroy()
    {
        Player.onFreeSpinCountChanged -= OnFreeSpinsCountChaged;
    }

}
