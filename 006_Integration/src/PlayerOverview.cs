/*
 * Colors a player's overview marker from its team. The center renderer takes one team color and
 * the border child takes another, from the 2D or 3D palette chosen by use2dColorsIn3d. While the
 * player holds a ball, the border turns white and grows by BORDER_SIZE_WITH_BALL. Update compares
 * the team colors and the held ball with the values last applied, and calls UpdateState whenever
 * one of them differs.
 */
using UnityEngine;

public class PlayerOverview : OverviewObject
{
    private Animated3DPlayer animated3dPlayer;
    private TeamModel playerTeam;

    /// <summary>
    /// Read back from the materials at the end of UpdateState, so they record what was actually
    /// applied, including the white border.
    /// </summary>
    private Color lastUsedCenterColor;
    private Color lastUsedBorderColor;

    private Animated3DBall lastPossessedBall;

    private Renderer centerRenderer;
    private Renderer borderRenderer;

    private Vector3 originalBorderSize;
    public float BORDER_SIZE_WITH_BALL = 1.1f;

    protected override void Awake()
    {
        base.Awake();        
        centerRenderer = GetComponent<Renderer>();
        borderRenderer = transform.GetChild(0).GetComponent<Renderer>();
        // The border's starting scale is kept so the ball-held enlargement can be undone exactly.
        originalBorderSize = borderRenderer.transform.localScale;
    }

    private void Start()
    {
        // Needs an Animated3DPlayer in a parent whose objectView is a PlayerView; the direct cast
        // throws for any other view type.
        this.animated3dPlayer = GetComponentInParent<Animated3DPlayer>();
        var playerModel = ((PlayerView) animated3dPlayer.objectView).m_ObjectModel as PlayerModel;
        this.playerTeam = playerModel.m_TeamModel;

        this.UpdateState();
    }

    protected override void Update()
    {
        base.Update();

        // With no team, only the base scale update runs.
        if (this.playerTeam == null)
        {
            return;
        }
        
        Color color1;
        Color color2;

        if (this.playerTeam.use2dColorsIn3d)
        {
            color1 = this.playerTeam.m_Color3;
            color2 = this.playerTeam.m_Color1;
        }
        else
        {
            color1 = this.playerTeam.m_3dColor3;
            color2 = this.playerTeam.m_3dColor1;
        }

        if (this.lastUsedCenterColor != color1 || 
            this.lastUsedBorderColor != color2 || 
            this.lastPossessedBall != animated3dPlayer.currentPossessedBall)
        {
            UpdateState();
        }
    }

    public void UpdateState()
    {
        Color color1;
        Color color2;

        if (this.playerTeam.use2dColorsIn3d)
        {
            color1 = this.playerTeam.m_Color3;
            color2 = this.playerTeam.m_Color1;
        }
        else
        {
            color1 = this.playerTeam.m_3dColor3;
            color2 = this.playerTeam.m_3dColor1;
        }
        
        this.centerRenderer.material.color = color1;
        this.borderRenderer.material.color = color2;

        if (animated3dPlayer.currentPossessedBall != null)
        {
            this.borderRenderer.material.color = Color.white;
            // Example: an original border scale of (1,1,1) becomes (1.1,1.1,1.1) at the default
            // factor.
            this.borderRenderer.transform.localScale = originalBorderSize * BORDER_SIZE_WITH_BALL;
        }
        else
        {
            this.borderRenderer.transform.localScale = originalBorderSize;
        }

        this.lastUsedCenterColor = this.centerRenderer.material.color;
        this.lastUsedBorderColor = this.borderRenderer.material.color;
        this.lastPossessedBall = animated3dPlayer.currentPossessedBall;
    }
}
