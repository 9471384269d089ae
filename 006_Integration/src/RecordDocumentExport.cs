/*
 * Builds a team's record document as a stack of page objects and captures each page into image
 * files or into one multi-page PDF. Export, a coroutine, temporarily replaces the team's sort
 * order. It creates the header, position frames and player cards in sorted order and lets
 * RecordDocumentPage place them, starting a new page whenever the next block would not fit. It
 * then restores the order, shows each page alone in front of the export camera, screenshots it and
 * stores the result, reporting through DocumentExportManager.documentPaths and isAdjusting. Clear
 * destroys the built pages and resets those paths.
 */
using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class RecordDocumentExport : MonoBehaviour
{
    public enum PageElements
    {
        header,
        position,
        player,
        none
    }

    private const float CAMERA_RECT_WIDTH = 0.53f;

    private Camera exportCamera;

    public RecordDocumentPage pagePrefab;
    private int currentPageIndex = 0;
    private TeamModel team;
    private int[] initialOrder;

    public RectTransform documentHeaderPrefab;
    public RectTransform positionFramePrefab;
    public PlayerRecordDocumentItem playerFramePrefab;

    public void Initialize()
    {
        if (exportCamera == null)
        {
            exportCamera = transform.Find("Camera").GetComponent<Camera>();
        }
    }

    public IEnumerator Export(TeamModel teamModel, string path, bool asPdf = false)
    {
        // This stays true until the last step of Export, after the two-second wait at the end.
        DocumentExportManager.isAdjusting = true;
        Initialize();

        this.team = teamModel;
        SetTeamOrder();

        PlayerModel[] players = team.GetSortedPlayerModelList();
        int playerCounter = 0;
        int currentPosition = -1;

        RecordDocumentPage page = InstantiatePage();
        RectTransform header = SetHeader(team.m_TeamLogoImage, team.m_TeamName);
        page.PositionElement(header, RecordDocumentExport.PageElements.header);

        // Export expects at least one player, since players[0] is read before the loop; that
        // player's position heads the first page.
        currentPosition = players[0].m_Position;
        RectTransform positionFrame = SetPosition(currentPosition);
        page.PositionElement(positionFrame, RecordDocumentExport.PageElements.position);

        while (playerCounter < players.Length)
        {
            PlayerRecordDocumentItem playerFrame;

            if (players[playerCounter].m_Position != currentPosition)
            {
                currentPosition = players[playerCounter].m_Position;
                positionFrame = SetPosition(currentPosition);
                // The card's height is only final once its notes coroutine clears isAdjusting, so
                // the loop waits for that before it measures.
                playerFrame = SetPlayer(players[playerCounter++]);
                while (playerFrame.isAdjusting)
                {
                    yield return new WaitForEndOfFrame();
                }

                // A new position heading and its first player are measured together, so the
                // heading moves to a new page with its player instead of ending a page alone.
                // Example: a heading of 100, a card of 260 and a spacing of 40 give 400.
                float totalHeight = positionFrame.sizeDelta.y + playerFrame.rectTransform.sizeDelta.y;
                totalHeight += RecordDocumentPage.GetSpacing(PageElements.position, PageElements.player);

                if (!page.CanFitElement(totalHeight)) // position frame and player don't fit
                {
                    // The full page is hidden and a fresh one starts. Only the first page gets the
                    // header, and the first element on a new page is placed after the 144 starting
                    // gap.
                    page.gameObject.SetActive(false);
                    page = InstantiatePage();
                }

                page.PositionElement(positionFrame, PageElements.position);
                page.PositionElement(playerFrame.rectTransform, PageElements.player);
            }
            else
            {
                playerFrame = SetPlayer(players[playerCounter++]);
                while (playerFrame.isAdjusting)
                {
                    yield return new WaitForEndOfFrame();
                }

                float height = playerFrame.rectTransform.sizeDelta.y;
                // The spacing comes from the current page's last element, which is 20 between two
                // players.
                height += RecordDocumentPage.GetSpacing(page.lastElement, PageElements.player);

                if (!page.CanFitElement(height))
                {
                    page.gameObject.SetActive(false);
                    page = InstantiatePage();
                }
           
                page.PositionElement(playerFrame.rectTransform, PageElements.player);
            }
        }

        page.gameObject.SetActive(false);
        yield return new WaitForEndOfFrame();

        // Layout is done, so the sort order that SetTeamOrder saved is put back before capture.
        TeamModelSort.SetOrder(team, initialOrder);

        RecordDocumentPage[] pages = GetComponentsInChildren<RecordDocumentPage>(true);

        if (asPdf)
        {
            DocumentExportManager.documentPaths = new string[1];
        }
        else
        {
            DocumentExportManager.documentPaths = new string[pages.Length];
        }

        PDFGenerator pdfGenerator = null;

        // This name is used only for image exports, where path becomes folder/teamName with '/'
        // turned to '-' and '.' to a space, so 'U.12/A' gives 'U 12-A'. The PDF is started with
        // the unmodified team name.
        string teamName = teamModel.m_TeamName.Replace('/', '-');
        teamName = teamName.Replace('.', ' ');
        if (!asPdf)
        {
            path = path + "/" + teamName;
        }

        if (asPdf)
        {
            pdfGenerator = new PDFGenerator();
            pdfGenerator.StartMultiPagePDF(path, teamModel.m_TeamName);
        }

        for (int i = 0; i < pages.Length; i++)
        {
            // Pages are shown one at a time so the camera captures only the current page. Page
            // numbers are one-based, for example 2/5.
            pages[i].gameObject.SetActive(true);
            pages[i].SetPageNumber(i + 1, pages.Length);

            exportCamera.rect = new Rect(0f, 0f, CAMERA_RECT_WIDTH, 1f);
            yield return new WaitForEndOfFrame();

            QualityDefines.GetRecordAndMultiBoardDocumentSize(out int width, out int height);
            Texture2D pageTexture = BoardExportManager.GenerateScreenshotOfSpecificSize(exportCamera, width, height, false);

            yield return new WaitForEndOfFrame();

            // File names use the zero-based index, so the first page is stored from 'teamName
            // (0)'. In PDF mode this name is not used.
            string savePath = path + " (" + i.ToString() + ")";

            if (asPdf)
            {
                byte[] jpeg = pageTexture.EncodeToJPG(QualityDefines.GetJPEGQuality());

                pdfGenerator.addPageFromTexture(jpeg, pageTexture.width, pageTexture.height);
            }
            else
            {
                DocumentExportManager.documentPaths[i] = BoardExportManager.StoreTexture(pageTexture, savePath);
            }

            pages[i].gameObject.SetActive(false);
        }

        if (asPdf)
        {
            // In PDF mode the single path entry is the PDF path that was passed in.
            DocumentExportManager.documentPaths[0] = path;
            pdfGenerator.finishMultiPagePDF();
        }

        yield return new WaitForSeconds(2f);
        yield return new WaitForEndOfFrame();
        DocumentExportManager.isAdjusting = false;
    }

    private void SetTeamOrder()
    {
        initialOrder = team.m_TeamSort;
        int[] tableOrder = TeamModelSort.GenerateOrder(team.m_PlayerModelList, team.m_TeamSorting);
        TeamModelSort.SetOrder(team, tableOrder);
    }

    private RecordDocumentPage InstantiatePage()
    {
        RecordDocumentPage page = Instantiate(pagePrefab);
        page.GetComponent<RectTransform>().SetParent(transform, false);

        return page;
    }

    public void Clear()
    {
        RecordDocumentPage[] pages = GetComponentsInChildren<RecordDocumentPage>(true);

        for (int i = pages.Length - 1; i >= 0; i--)
        {
            Destroy(pages[i].gameObject);
        }
        pages = null;
        DocumentExportManager.documentPaths = null;
    }

    private RectTransform SetHeader(Texture2D teamLogo, string teamName)
    {
        RectTransform header = Instantiate(documentHeaderPrefab);
        header.SetParent(transform, false);

        header.Find("Logo").GetComponent<Image>().sprite = Sprite.Create(teamLogo, new Rect(0, 0, teamLogo.width, teamLogo.height), new Vector2(0.5f, 0.5f));
        header.Find("Name").GetComponent<Text>().text = teamName;

        DravatiaTextComponent[] dravatiaTextComponents = header.Find("Title").GetComponentsInChildren<DravatiaTextComponent>(true);
        foreach (DravatiaTextComponent dravatiaTextComponent in dravatiaTextComponents)
        {
            dravatiaTextComponent.SetString();
        }

        return header;
    }

    private RectTransform SetPosition(int position)
    {
        RectTransform positionFrame = Instantiate(positionFramePrefab);
        positionFrame.SetParent(transform, false);

        string positionName = position == -1 ? "" : DialogController.Instance.rosterConfigDialog.playerPositions[position];
        positionFrame.GetChild(0).GetComponent<Text>().text = positionName;

        return positionFrame;
    }

    private PlayerRecordDocumentItem SetPlayer(PlayerModel player)
    {
        PlayerRecordDocumentItem playerFrame = Instantiate(playerFramePrefab);
        playerFrame.Initialize();
        playerFrame.rectTransform.SetParent(transform, false);
        playerFrame.SetElements(player);

        return playerFrame;
    }
}
