/*
 * Extracts zip archives into a target directory in one of two ways: from a file path using
 * SharpZipLib's FastZip, or from an in-memory byte array read one entry at a time. The byte-array
 * path checks where each entry resolves before it touches the disk. It then creates the needed
 * folders, deletes any file already at the destination, copies the entry in 2 KB chunks, and
 * reports progress through an optional callback. The file-path path passes FastZip an overwrite
 * delegate that always answers yes.
 */
using UnityEngine;

using ICSharpCode.SharpZipLib.Zip;
using System;
using System.IO;
using JsonFx.Json;



// 圧縮解凍クラス
public class NpDecompressController
{
	// コンストラクタ
	public NpDecompressController(){}

	/// <summary>
	/// Zip4ファイルを解凍
	/// </summary>
	public static void DecompressFilesByCSharpZip(string zipFileName, string dirName)
	{
		FastZip fastZip = new FastZip();
		
		fastZip.CreateEmptyDirectories = true;				// create empty folder
		fastZip.RestoreAttributesOnExtract = false;			// Unixパーミッションは非対応
		fastZip.RestoreDateTimeOnExtract = true;			// 日時も復元
		
		// 上書き確認関数を設定する場合 
		FastZip.ConfirmOverwriteDelegate overwriteConfirmDelegate;
		// fastZip_ConfirmOverwrite logs the name and returns true. With Overwrite.Prompt this
		// means every existing file is overwritten.
		overwriteConfirmDelegate = new FastZip.ConfirmOverwriteDelegate(fastZip_ConfirmOverwrite);	
		
		// The two nulls leave the file and directory filters unset. The final true asks FastZip to
		// restore entry times.
		fastZip.ExtractZip(zipFileName, dirName, FastZip.Overwrite.Prompt, overwriteConfirmDelegate, null, null, true);
	}

    /// <summary>
    /// Zip4ファイルを解凍
    /// </summary>
    public static int DecompressFilesByCSharpZipWithByte(byte[] zipFile, string dirName, bool isCatchIsolated = false, Action<float> counterCallback = null)
    {
        // Counts only file entries that were written and confirmed on disk. Directory entries and
        // skipped files are not counted.
        int successCount = 0;
        int zipFileSize = zipFile.Length;
        // Sums compressed entry sizes so the total can be compared with the archive length for
        // progress.
        int decompressedFilesSize = 0;

        using (MemoryStream ms = new MemoryStream(zipFile))
        using (ZipInputStream zipInputStream = new ZipInputStream(ms))
        {
            // GetNextEntry returns null after the last entry. Every path through the loop body
            // must advance it, which is why the catch at 90 calls it too.
            ZipEntry zipEntry = zipInputStream.GetNextEntry();
            while (zipEntry != null)
            {
                if (zipEntry.IsDirectory == false)
                {
                    decompressedFilesSize += (int)zipEntry.CompressedSize;

                    string fileName           = Path.GetFileName(zipEntry.Name);
                    string directoryName      = Path.GetDirectoryName(zipEntry.Name);
                    string directoryPath      = Path.Combine(dirName, directoryName);
                    string destinationPath    = Path.Combine(directoryPath, fileName);

                    // Throws before any folder or file is created when the entry name resolves
                    // outside dirName, for example "../x.txt".
                    ensureInsideDirectory(dirName, destinationPath);

                    // Creates nested folders even when the archive has no separate directory
                    // entries for them.
                    Directory.CreateDirectory(directoryPath);

                    // 重複する場合はファイル削除
                    if (File.Exists(destinationPath))
                    {
                        File.Delete(destinationPath);
                    }

                    // IsolatedStorageExceptionのcatchが必要な場合
                    // IsolatedStorageExceptionはOSの関係で分割不可になっている
                    // https://forum.unity3d.com/threads/why-is-there-no-file-writealltext.345722/#post-3331338
                    if (isCatchIsolated){
                        // Declared outside the try so the finally can dispose it whether or not
                        // the copy succeeds.
                        FileStream unzippedFileStream = null;
                        try{

                            unzippedFileStream = new FileStream(destinationPath, FileMode.Create, FileAccess.Write);

                            // Read on a ZipInputStream returns 0 at the end of the current entry,
                            // not the end of the archive, so this loop copies exactly one file.
                            byte[] buffer = new byte[2 * 1024];
                            int bytesRead;

                            while ((bytesRead = zipInputStream.Read(buffer, 0, buffer.Length)) > 0){
                                unzippedFileStream.Write(buffer, 0, bytesRead);
                            }

                            unzippedFileStream.Close();
                        }
                        catch (System.IO.IsolatedStorage.IsolatedStorageException e)
                        {
                            Debug.LogError("IsolatedStorageException:" + e.Message + " destPath:" + destinationPath);
                            // Because continue skips the GetNextEntry at the loop's end, the entry
                            // must be advanced here. The skipped file is neither checked nor
                            // counted, and the finally still disposes the stream.
                            zipEntry = zipInputStream.GetNextEntry();
                            continue;
                        }
                        finally
                        {
                            if (unzippedFileStream != null)
                                unzippedFileStream.Dispose();
                        }
                    }
                    else
                    {
                        FileStream unzippedFileStream = new FileStream(destinationPath, FileMode.Create, FileAccess.Write);

                        byte[] buffer = new byte[2 * 1024];
                        int bytesRead;

                        while ((bytesRead = zipInputStream.Read(buffer, 0, buffer.Length)) > 0){
                            unzippedFileStream.Write(buffer, 0, bytesRead);
                        }

                        unzippedFileStream.Close();                        
                    }

                    // A destination that still doesn't exist after the copy aborts the whole
                    // extraction with an exception.
                    if (File.Exists(destinationPath) == false){
                        throw new Exception("Zip Contents did not write to " + destinationPath);
                    }

                    successCount++;

                    if (counterCallback != null){

                        // Example: a 2000-byte archive with entries of 500 and 1200 compressed
                        // bytes reports 0.25, then 0.85. A zero-length array reports 1, and values
                        // above 1 are clamped.
                        float progress  = zipFileSize > 0 ? (float)decompressedFilesSize / (float)zipFileSize : 1;
                        if (progress > 1){
                            progress = 1f;
                        }

                        counterCallback(progress);
                    }
                }
                else
                {
                    // Directory entry names end in a separator, so GetDirectoryName of "a/b/"
                    // yields "a/b", which is the folder itself.
                    string directoryName = Path.GetDirectoryName(zipEntry.Name);
                    string directoryPath = Path.Combine(dirName, directoryName);
                    ensureInsideDirectory(dirName, directoryPath);
                    Directory.CreateDirectory(directoryPath);
                }

                zipEntry = zipInputStream.GetNextEntry();
            }
        }

        return successCount;
    }

    /// <summary>
    /// 展開先ディレクトリ内のパスか確認
    /// </summary>
    private static void ensureInsideDirectory(string dirName, string path)
    {
        // An empty or null dirName is treated as the current directory. GetFullPath resolves ".."
        // segments, so the comparison below uses real locations.
        string basePath = Path.GetFullPath(string.IsNullOrEmpty(dirName) ? "." : dirName);
        string fullPath = Path.GetFullPath(path);
        string separator = Path.DirectorySeparatorChar.ToString();
        // The trailing separator stops a sibling such as "/data/outx/f" from passing as inside
        // "/data/out".
        string basePrefix = basePath.EndsWith(separator) ? basePath : basePath + separator;

        // A path equal to the base itself is accepted. The prefix test is ordinal and therefore
        // case-sensitive.
        if (fullPath != basePath && !fullPath.StartsWith(basePrefix, StringComparison.Ordinal))
        {
            throw new Exception("Zip entry is outside of target directory: " + path);
        }
    }

    /// <summary>
    /// 上書き確認 ここを書かないとなぜか上書が失敗する
    /// </summary>
    static bool fastZip_ConfirmOverwrite(string fileName){
        Debug.Log("fastZip_ConfirmOverwrite: " + fileName);
        return true;
    }    
}
