/*
 * Renders the ink gauge as a column of child sprites. On each physics step it works out how many
 * cells the current ink fills, tints every cell along a three-color scale, and fades cells in or
 * out. When the player is neither drawing nor charging and the gauge isn't full, the topmost lit
 * cell pulses through a single flashing coroutine. That coroutine ends itself once drawing or
 * charging starts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class InkStatus_Script : MonoBehaviour
{
    /// <summary>
    /// Entry 0 is the full color, 1 the half-full color and 2 the empty color; entry 0 is also the
    /// starting tint of every cell.
    /// </summary>
    public Color[] cellColors;

    private DrawLineMouseSE drawLineMouseScript;

    private SpriteRenderer[] spriteInkCells;

    /// <summary>
    /// Stays -1 until a cell has flashed; it names the cell to reset when the flash moves
    /// elsewhere.
    /// </summary>
    private int flashingCellIndex = -1;

    private Coroutine flashing;

    public Transform inkBackground;

    private float maxInk;

    private void Start()
    {
        transform.position = new Vector3(Camera.main.ScreenToWorldPoint(Vector3.zero).x + 8.7666f, transform.position.y, transform.position.z);
        inkBackground.transform.position = transform.position;

        spriteInkCells = new SpriteRenderer[transform.childCount];
        drawLineMouseScript = Camera.main.GetComponent<DrawLineMouseSE>();

        // The maximum depends on the current plane and is read only once, at start.
        maxInk = drawLineMouseScript.maxInkByPlane[BuyPlanes.CurrentPlane()];

        for(int i = 0; i < transform.childCount; ++i)
        {
            spriteInkCells[i] = transform.GetChild(i).GetComponent<SpriteRenderer>();
            spriteInkCells[i].color = cellColors[0];
        }
    }

    private void FixedUpdate()
    {
        UpdateInk();
    }
        
    private void UpdateInk()
    {
        // For example, 45 ink out of 100 with 10 cells gives (int)4.5 = 4 cells.
        int presentCells = (int)( drawLineMouseScript.ink * spriteInkCells.Length / maxInk );        
        bool stop = false;

        // Divides by a fixed 10; for example, 4 cells give 0.4, which is a lerp from the empty
        // color to the half color at 0.8.
        float inkPercent = presentCells/10f;
        Color color; 

        if(inkPercent < 0.5)
        {
            color = Color.Lerp(cellColors[2] , cellColors[1] , inkPercent*2);
        }
        else
        {
            color = Color.Lerp(cellColors[1] , cellColors[0] , (inkPercent-0.5f)*2);
        }
          
        for (int i = 0; i < spriteInkCells.Length; ++i)
        {
            SpriteRenderer spCell = spriteInkCells[i];
            Color newCollor = color;
            // Cells fill from the last child: with 4 of 10 lit, indices 6 to 9 are on.
            bool on = presentCells >= (spriteInkCells.Length - i);

            newCollor.a = spCell.color.a;
            // Alpha moves 2 per second toward on or off; dividing by the time scale keeps that
            // rate steady when time is slowed.
            newCollor.a += (on ? 1 : -1) * Time.deltaTime * 2 * (1/Time.timeScale);
            if(newCollor.a > 1f )
            {
                newCollor.a = 1f;
            }
            else if(newCollor.a <= 0f )
            {
                newCollor.a = 0;
            }

            spCell.color = newCollor;


            if ( !drawLineMouseScript.isMousePressed && !drawLineMouseScript.isCharinging && !stop && on)
            {
                // A fully faded cell 0 means the gauge isn't full; the stop flag limits flashing
                // to the first lit cell found.
                if (spriteInkCells[0].color.a == 0)
                {
                     stop = true;

                     // A flash running on another cell is stopped, and that cell is made
                     // transparent before the new flash starts.
                     if(i != flashingCellIndex && flashing!= null)
                     {
                         Color _oldColor = spriteInkCells[flashingCellIndex].color;
                         _oldColor.a = 0;
                         spriteInkCells[flashingCellIndex].color = _oldColor;

                         StopCoroutine(flashing);
                         flashing = null;
                     }

                     flashingCellIndex = i;

                     if (flashing == null)
                     {
                         flashing = StartCoroutine(FlashingCell(spriteInkCells[i], 1.5f));
                     }
                }
            }
        }
    }

    /// <summary>
    /// Pulses alpha between 0.05 and 1 along a cosine at 1.5 cycles per second, keeping the
    /// sprite's color as it was at the start.
    /// </summary>
    IEnumerator FlashingCell (SpriteRenderer sprite, float frequency)
    {
        float omega = Mathf.PI * 2;
        float period = 0;
        Color color = sprite.color;

        while (true)
        {
            period += Time.deltaTime * frequency * omega;
            if (period > omega)
            {
                period -= omega;
            }

            color.a = Mathf.Cos(period) / 2 + 0.5f;

            if(color.a > 1 )
            {
                color.a = 1;
            }
            else if(color.a <= 0.05f)
            {
                color.a = 0.05f;
            }

            sprite.color = color;

            // Clearing flashing lets UpdateInk start a new flash later.
            if (drawLineMouseScript.isCharinging || drawLineMouseScript.isMousePressed)
            {
                flashing = null;
                break;
            }
            
            yield return null;
        } 
    }
}
