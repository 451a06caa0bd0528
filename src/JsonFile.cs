/*
 * Keeps one JSON document loaded from disk and writes it back, with a backup copy beside the file.
 * The constructor starts loading on the given scheduler at once. Root and IsLoaded are set only
 * when loading succeeds, and saving before that fails. A load tries the file, then its backup,
 * then the default factory. Each save first copies the current non-empty file to the backup and
 * then overwrites the file.
 */
using System;
using System.IO;
using System.Threading;
using UniRx;
using UnityEngine;


public class JsonFile
{
    ReactiveProperty<bool> isLoaded;
    object root;
    Semaphore mutex;


    public JsonFile(string path, Func<object> defaultValueFactory, IScheduler loadingScheduler)
    {
        isLoaded = new ReactiveProperty<bool>(false);

        this.Path = path;
        // The lock starts taken and is released when loading ends, on whatever thread the load ran,
        // whether the load succeeds or fails.
        this.mutex = new Semaphore(0, 1);

        JsonFile.LoadAsync(this.Path, defaultValueFactory, loadingScheduler).Finally(() => this.mutex.Release()).Subscribe(
            x =>
            {
                this.root = x;
                this.isLoaded.Value = true;
            });
    }


    public string Path { get; private set; }


    public IReadOnlyReactiveProperty<bool> IsLoaded { get { return isLoaded; } }


    /// <summary>
    /// Returns the loaded object itself, so changes made through it are what the next save writes.
    /// </summary>
    public object Root { get { return root; } }


    public void Save()
    {
        this.SaveAsync(Scheduler.Immediate).Subscribe();
    }


    public IObservable<Unit> SaveAsync(IScheduler scheduler)
    {
        return Observable.Defer(() =>
        {
            // Because of Defer, this check runs at subscription time; if loading failed, isLoaded
            // stays false and every save ends with this error.
            if (!isLoaded.Value)
                return Observable.Throw<Unit>(new InvalidOperationException("The JsonFile has not been loaded."));

            mutex.WaitOne();

            return JsonFile.SaveAsync(this.Path, this.root, scheduler).Finally(() => this.mutex.Release());
        });
    }


    static IObservable<object> LoadAsync(string path, Func<object> defaultValueFactory, IScheduler scheduler)
    {
        return Observable.Start<object>(() =>
        {
            Func<object> TryLoad = () =>
            {
                object result = null;
                Debug.LogWarning("JsonFile LoadAsync TryLoad " + path);
                string json2;
                // An I/O error while opening or reading is not caught here and ends the load with
                // an error.
                using (var file = File.OpenText(path))
                {
                    json2 = file.ReadToEnd();
                }
                
                if (json2.Length > 0)
                {
                    try
                    {
                        result = MiniJSON.Json.Deserialize(json2);
                    }
                    catch (Exception)
                    {
                        Debug.LogWarning("JsonFile LoadAsync TryLoad failed " + path);
                    }
                }
                return result;
            };

            object value = null;

            if (File.Exists(path))
            {
                value = TryLoad();
                if (value != null)
                {
                    Debug.LogWarning("JsonFile LoadAsync success (normal)");
                }
                else
                {
                    Debug.LogWarning("JsonFile LoadAsync failed (normal) retry load from backup");
                    // Inserts before the last five characters, so "save.json" becomes
                    // "save_backup.json"; this relies on a five-character extension such as
                    // ".json".
                    path = path.Insert(path.Length - 5, "_backup");
                 
                    if (File.Exists(path))
                    {
                        value = TryLoad();
                        if (value != null)
                        {
                            Debug.LogWarning("JsonFile LoadAsync success (backup)");
                        }
                        else
                        {
                            Debug.LogWarning("JsonFile LoadAsync failed (backup)");
                        }
                    }
                    else
                    {
                        Debug.LogWarning("JsonFile LoadAsync failed (backup not found)");
                    }
                }
            }

            if (value == null)
            {
                value = defaultValueFactory();
                // A null default would leave Root null, so it is turned into an error instead.
                if (value == null)
                    throw new InvalidOperationException("defaultValueFactory returns null.");
            }

            return value;
        }, scheduler);
    }


    static IObservable<Unit> SaveAsync(string path, object value, IScheduler scheduler)
    {
        return Observable.Defer<Unit>(() =>
        {
            if (File.Exists(path))
            {
                var fi = new FileInfo(path);
                // An empty file is not copied, so it never overwrites an older non-empty backup.
                if (fi.Length > 0)
                {
                    File.Copy(path, path.Insert(path.Length - 5, "_backup"), true);
                }
            }

            // Serializing happens when the result is subscribed, on the subscribing thread, so the
            // saved text reflects Root at that moment; only the write runs on the scheduler.
            var json2 = MiniJSON.Json.Serialize(value);
            return Observable.Start(() =>
            {
                using (var file = File.CreateText(path))
                {
                    file.Write(json2);
                }
            }, scheduler);
        });
    }
}
