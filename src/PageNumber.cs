/*
 * Shows the current minigame's page number and the next one as digit sprites on two facing pages.
 * pageNumberSprites is indexed by digit, and each page has a left and a right digit slot.
 */
using System.Collections.Generic;
using UnityEngine;

public class PageNumber : MonoBehaviour
{
    public List<Sprite> pageNumberSprites;

    public SpriteRenderer leftPageNumberLeftSpriteRenderer;
    public SpriteRenderer leftPagenumberRightSpriteRenderer;
    public SpriteRenderer rightPageNumberLeftSpriteRenderer;
    public SpriteRenderer rightPagenumberRightSpriteRenderer;

    void Start()
    {
        // Stays 0 when no minigame is current, so the pages read 0 and 1.
        int pageNumber = 0;

        if (GameInformation.GetCurrentMinigame() != null)
        {
            pageNumber = GameInformation.GetCurrentMinigame().pageNumber;
        }

        int secondPageNumber = pageNumber + 1;

        // A one-digit left page uses its left slot and blanks the right one.
        if (pageNumber < 10)
        {
            leftPageNumberLeftSpriteRenderer.sprite = pageNumberSprites[pageNumber];
            leftPagenumberRightSpriteRenderer.sprite = null;
        }
        else
        {
            // Two digits split into tens and units, so 12 shows 1 and 2.
            leftPageNumberLeftSpriteRenderer.sprite = pageNumberSprites[pageNumber / 10];
            leftPagenumberRightSpriteRenderer.sprite = pageNumberSprites[pageNumber % 10];
        }

        // A one-digit right page uses its right slot and blanks the left one.
        if (secondPageNumber < 10)
        {
            rightPageNumberLeftSpriteRenderer.sprite = null;
            rightPagenumberRightSpriteRenderer.sprite = pageNumberSprites[secondPageNumber];
        }
        else
        {
            // Page 9 makes this page 10, shown as 1 and 0.
            rightPageNumberLeftSpriteRenderer.sprite = pageNumberSprites[secondPageNumber / 10];
            rightPagenumberRightSpriteRenderer.sprite = pageNumberSprites[secondPageNumber % 10];
        }
    }
}
