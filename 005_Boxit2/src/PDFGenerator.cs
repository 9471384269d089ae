/*
 * Builds PDFs in which each page is one image filling the whole page, written to a file through
 * sharpPDF. The multi-page path is StartMultiPagePDF, then any number of addPageFromTexture calls,
 * then finishMultiPagePDF; these share the document and stream fields. createPDFFromFiles and
 * createPDFFromTexture each build and write a separate document in one call. All methods share the
 * public status field and only ever set it to FAILED, so after any failure the early-return checks
 * skip later work on this instance.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System.Collections.Generic;
using System;
using sharpPDF;


public class PDFGenerator {

	public PDFStatus status;

	private pdfDocument m_PdfDocument;
	private FileStream m_OutputStream;

	public void StartMultiPagePDF( string a_PDFOutputPath, string a_DocumentName ) {
		try{
			// FileMode.Create overwrites an existing file at this path.
			m_OutputStream = new FileStream(a_PDFOutputPath, FileMode.Create);
		}
		catch( Exception e ) {
			Debug.Log(e.Message);
			status = PDFStatus.FAILED;
		}

		// Created even when opening the stream failed; the status checks in the later calls then
		// stop it from being used.
		m_PdfDocument = new pdfDocument(a_DocumentName, "SolneVan", false);
	}

	public void addPageFromTexture( byte[] a_SourceTextureBytes, int a_Width, int a_Height ) {
		if( status == PDFStatus.FAILED ) {
			return;
		}

		// Height is passed before width, as in every page call here.
		m_PdfDocument.addPage(a_Height, a_Width).addImage(a_SourceTextureBytes, 0, 0, a_Height, a_Width);
	}

	public void finishMultiPagePDF() {
		if( status == PDFStatus.FAILED ) {
			return;
		}

		try {
			m_PdfDocument.createPDF(m_OutputStream);	
		}
		catch( Exception e ) {
			Debug.Log(e.Message);
			status = PDFStatus.FAILED;
		}
		// Reached even when createPDF throws, so the file handle is released.
		m_OutputStream.Close();
	}


	/// <summary>
	/// Runs as a coroutine, loading each file with WWW and waiting for it to finish before adding
	/// its page.
	/// </summary>
	public IEnumerator createPDFFromFiles(String[] files, String a_PDFOutputPath, string a_DocumentName ) {
		FileStream a_OutputStream = null;

		try{
			a_OutputStream = new FileStream(a_PDFOutputPath, FileMode.Create);
		}
		catch( Exception e ) {
			Debug.Log(e.Message);
			status = PDFStatus.FAILED;
		}

		if( status == PDFStatus.FAILED ) {
			yield break;
		}
		pdfDocument myDoc = new pdfDocument(a_DocumentName, "SolneVan", false);
		for (var i=0 ; i < files.Length; i++) {
			WWW www = new WWW(files[i]);
			yield return www;

			pdfPage page = myDoc.addPage(www.texture.height, www.texture.width);
			Debug.Log("page: " + files[i]);

			page.addImage(www.bytes , 0, 0, www.texture.height, www.texture.width);

			// Each texture is freed once its page is added, so memory does not grow with the
			// number of files.
			UnityEngine.Object.Destroy(www.texture);

			www.Dispose();
			Resources.UnloadUnusedAssets();
		}

		try {
			myDoc.createPDF(a_OutputStream);
		}
		catch( Exception e ) {
			Debug.Log(e.Message);
			status = PDFStatus.FAILED;
		}
		a_OutputStream.Close();
	}

	/// <summary>
	/// With appendOnly, no file is created or written; the image only goes onto appendPDF, which
	/// the caller must write itself.
	/// </summary>
	public void createPDFFromTexture( byte[] a_SourceTextureBytes, int a_Width, int a_Height, String a_PDFOutputPath, string a_DocumentName, pdfDocument appendPDF = null, bool appendOnly = false ) {

		FileStream a_OutputStream = null;
		if( !appendOnly ){
			try{
				a_OutputStream = new FileStream(a_PDFOutputPath, FileMode.Create);
			}
			catch( Exception e ) {
				Debug.Log(e.Message);
				status = PDFStatus.FAILED;
			}

			if( status == PDFStatus.FAILED ) {
				return;
			}
		}

		if( !appendOnly ){
			pdfDocument myDoc = new pdfDocument(a_DocumentName, "SolneVan", false);
			myDoc.addPage(a_Height, a_Width).addImage(a_SourceTextureBytes, 0, 0, a_Height, a_Width);

			
			try {
				myDoc.createPDF(a_OutputStream);	
			}
			catch( Exception e ) {
				Debug.Log(e.Message);
				status = PDFStatus.FAILED;
			}
		}
		if( appendPDF != null ) {
			appendPDF.addPage(a_Height, a_Width).addImage(a_SourceTextureBytes, 0, 0, a_Height, a_Width);
		}

		// The stream is null when appendOnly skipped opening it.
		if( a_OutputStream != null ){
			a_OutputStream.Close();
		}
	}

	public enum PDFStatus {
		NONE,
		ONGOING,
		SUCCESS,
		FAILED
	}

}
