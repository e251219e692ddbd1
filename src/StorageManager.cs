/*
 * Saves and loads a byte array as a named file inside a named storage container, reporting the
 * outcome to a caller-supplied callback as SUCCESS or ERROR. Save and Load copy their arguments
 * into instance fields, and the completion method (SaveDone or LoadDone) reads them later, so one
 * call on an instance should finish before the next begins. The chosen device sits in a static
 * field shared by every instance, which lets Save reuse it without showing the selector again,
 * while Load always shows the selector. Both calls do nothing while the Guide is visible.
 */
using System;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;

public class StorageManager
{
    /// <summary>
    /// Status codes handed to the completion callbacks.
    /// </summary>
    public static readonly int SUCCESS = 0;
    public static readonly int ERROR = 1;

    /// <summary>
    /// Static, so a device chosen through any instance is reused by all of them until it
    /// disconnects.
    /// </summary>
    public static StorageDevice storageDevice = null;
	private LoadComplete loadComplete;
	private SaveComplete saveComplete;
	public delegate void LoadComplete(int state, byte[] data);
	public delegate void SaveComplete(int state);
	
	private String storageName;
	private String fileName;
	private byte[] storageData ;
    /// <summary>
    /// Nothing in this class sets it back to false once a file has been read.
    /// </summary>
    public bool Loaded = false;
	
	
	public StorageManager()
	{
	}

	
    /// セーブ任意のセーブ名、データ名で保存.
    public void Save( String storageName, String fileName, byte[] storageData, SaveComplete saveComplete )
    {
        // ガイドがアクティブの場合は処理をしない.
        if( Microsoft.Xna.Framework.GamerServices.Guide.IsVisible ) return;

		this.storageName = storageName;
		this.fileName = fileName;
		this.storageData = storageData;
		this.saveComplete = saveComplete;
		
		// ストレージデバイスが接続されている.
		if( storageDevice != null && storageDevice.IsConnected ){
			// Passing null makes SaveDone skip EndShowSelector and write straight to the stored
			// device.
			SaveDone( null );
		} else {
			Microsoft.Xna.Framework.Storage.StorageDevice.BeginShowSelector(SaveDone, null);
		}
    }

    /// セーブ完了.
    void SaveDone(IAsyncResult result)
    {
		if( result != null && result.IsCompleted){ 
	        // ストレージデバイスを取得.
	        storageDevice = Microsoft.Xna.Framework.Storage.StorageDevice.EndShowSelector(result);
		}

		// If no connected device was obtained, the method returns without invoking the callback.
		if( storageDevice != null && storageDevice.IsConnected ){
			// このゲーム用に新しく保存データ用のディレクトリを作成します.
			StorageContainer container = null;
			System.IO.Stream stream = null;
			
			try {
				container = OpenContainer(storageDevice, storageName);
				// FileMode.Create replaces any existing file of the same name.
				stream = container.OpenFile(fileName, System.IO.FileMode.Create);
				stream.Write(storageData, 0, storageData.Length);
				// 書き込み終了.
				stream.Close();
				container.Dispose();
				if( saveComplete != null ) saveComplete( SUCCESS );
			} catch (System.Exception e) {
				if(stream != null ) stream.Close();
				if(container != null ) container.Dispose();
				if( saveComplete != null ) saveComplete( ERROR );
			}
		}
    }

    /// ロード任意のセーブ名、データ名から読み込む.
    public void Load( String storageName, String fileName, LoadComplete loadComplete )
    {
        // ガイドがアクティブの場合は処理をしない.
        if( Microsoft.Xna.Framework.GamerServices.Guide.IsVisible ) return;

        this.storageName = storageName;
        this.fileName = fileName;
        // Cleared so that a missing file reaches the callback as null data.
        storageData = null;
		this.loadComplete = loadComplete;

        // ストレージデバイスを選択させる.
        Microsoft.Xna.Framework.Storage.StorageDevice.BeginShowSelector(
            LoadDone, null);
    }

    /// ロード完了.
    void LoadDone(IAsyncResult result)
    {
        // ストレージデバイスを取得.
        storageDevice = Microsoft.Xna.Framework.Storage.StorageDevice.EndShowSelector(result);
		
		if( storageDevice != null && storageDevice.IsConnected ){
			// このゲーム用に新しく保存データ用のディレクトリを作成します.
			StorageContainer container = null;
			System.IO.Stream stream = null;
			
			
			try {
				container = OpenContainer(storageDevice, storageName);
				// A missing file is not treated as an error: the callback still gets SUCCESS, with
				// null data, and Loaded is left unchanged.
				if (container.FileExists(fileName)){
					stream = container.OpenFile(fileName, System.IO.FileMode.Open, System.IO.FileAccess.Read);
					// The buffer is sized to the whole file, so the callback receives its full
					// length.
					storageData = new byte[stream.Length];
					stream.Read(storageData, 0, storageData.Length);
					stream.Close();
	                Loaded = true;
				}
				container.Dispose();
				
				if( loadComplete != null ) loadComplete( SUCCESS, storageData );
			} catch (System.Exception e) {
				if(stream != null ) stream.Close();
				if(container != null ) container.Dispose();
				if( loadComplete != null ) loadComplete( ERROR, null );
			}
		}
    }

	private static StorageContainer OpenContainer(StorageDevice storageDevice, string saveGameName)
    {
        IAsyncResult result = storageDevice.BeginOpenContainer(saveGameName, null, null);
        // Blocks the calling thread until the container is open.
        result.AsyncWaitHandle.WaitOne();
        StorageContainer container = storageDevice.EndOpenContainer(result);

        result.AsyncWaitHandle.Close();

        return container;
    }
	
}
