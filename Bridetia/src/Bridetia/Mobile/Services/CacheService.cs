/*
 * Stores story records of type T in a SQLite table through sqlite-net's async connection and reads
 * them back by Id or by publish date. Each public method first makes sure the table exists. Any
 * exception is reported and returned as a failed Result instead of being thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using Bridetia.Mobile.Interfaces;
using Bridetia.Mobile.XamarinCommon;
using SQLite;
using static Bridetia.Mobile.Services.AppGlobals;

namespace Bridetia.Mobile.Services
{
    public class CacheService<T> where T: class, IStory, new()
    {
        private readonly SQLiteAsyncConnection _conn;
        private bool _isTableCreated;

        /// <summary>
        /// The second argument tells sqlite-net to store DateTime values as ticks.
        /// </summary>
        public CacheService(string dbFullPathName)
        {
            _conn = new SQLiteAsyncConnection(dbFullPathName, true);
        }
        /// <summary>
        /// The flag is set only after CreateTableAsync succeeds, so a failure is retried on the
        /// next call; the rethrow lands in the caller's catch.
        /// </summary>
        private async Task EnsureTableIsCreatedTask()
        {
            try
            {
                if (_isTableCreated) { return; }
                if (_conn == null) { return; }
                await _conn.CreateTableAsync<T>();
                _isTableCreated = true;
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                throw;
            }
        }
        public async Task<Result<T>> GetById(int id)
        {
            try
            {
                await EnsureTableIsCreatedTask();
                var entry = await _conn.Table<T>().Where(s => s.Id == id).FirstOrDefaultAsync();
                return entry == null 
                    ? Result.Failure<T>("No cache avail.")
                    : Result.Success(entry);
            }
            catch (Exception e)
            {
                ExceptionHelper.Report(e, nameof(GetById));
                return Result.Failure<T>(e.Message);
            }

        }        
        /// <summary>
        /// Returns up to take items published strictly before lastDate, newest first;
        /// DateTime.MaxValue gives the newest. An empty result is a failure, and the repository
        /// relies on that to see that nothing older is cached.
        /// </summary>
        public async Task<Result<List<T>>> GetListByDate(DateTime lastDate, int take = 20)
        {
            try
            {
                await EnsureTableIsCreatedTask();
                var entrys = await _conn.Table<T>().OrderByDescending(s => s.DatePublished).Where(s => s.DatePublished < lastDate).Take(take).ToListAsync();
                return entrys == null 
                    ? Result.Failure<List<T>>("Undefined cache error") 
                    : entrys.Any()
                        ? Result.Success(entrys) 
                        : Result.Failure<List<T>>("No more stories in chache");
            }
            catch (Exception e)
            {
                ExceptionHelper.Report(e, nameof(GetListByDate));
                return Result.Failure<List<T>>(e.Message);
            }

        }
        /// <summary>
        /// InsertOrReplace overwrites a row with the same primary key instead of adding a second
        /// one.
        /// </summary>
        public async Task<Result> UpsertAsync(T story)
        {
            try
            {
                await EnsureTableIsCreatedTask();
                await _conn.InsertOrReplaceAsync(story);
                return Result.Success();
            }
            catch (Exception e)
            {
                ExceptionHelper.Report(e, nameof(UpsertAsync));
                return Result.Failure(e.Message);
            }
        }
        public async Task<Result> DeleteByIdAsync(int id) 
        {
            try
            {
                await EnsureTableIsCreatedTask();
                await _conn.Table<T>().DeleteAsync(s => s.Id == id);
                return Result.Success();
            }
            catch (Exception e)
            {
                ExceptionHelper.Report(e, nameof(DeleteByIdAsync));
                return Result.Failure(e.Message);
            }
        }
        /// <summary>
        /// Removes each row published strictly before date.
        /// </summary>
        public async Task<Result> DeleteOldAsync(DateTime date)
        {
            try
            {
                await EnsureTableIsCreatedTask();
                await _conn.Table<T>().DeleteAsync(s => s.DatePublished < date );
                return Result.Success();
            }
            catch (Exception e)
            {
                ExceptionHelper.Report(e, nameof(DeleteOldAsync));
                return Result.Failure(e.Message);
            }
        }
    }
}
