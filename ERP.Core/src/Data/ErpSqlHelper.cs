/*
 * Runs caller-written SQL through short-lived connections. Each public method gets a new
 * connection from the factory, opens it, builds a text command with BuildCommand, runs it, and
 * disposes the reader, command and connection with await using. No connection is shared between
 * calls. For the two iterator methods, the connection stays open until enumeration ends or the
 * enumerator is disposed. Timing is logged through LogElapsed, and when no logger is given nothing
 * is written.
 */
namespace ERP.Core.Data;

using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Data;
using System.Data.Common;
using Microsoft.Extensions.Logging;

/// <summary>
/// Connection + Command 생애를 관리하는 경량 헬퍼.
/// 
/// 역할:
///   • DbConnection 의 Open/Close 라이프사이클 안전 처리 (using 풀림 강제)
///   • 파라미터 묶음(IReadOnlyCollection&lt;ErpSqlParameter&gt;) → DbParameter 변환
///   • 반환 타입별 Execute 편의 메서드 (NonQuery / Scalar / ReaderMapper / Stream)
///   • 슬로우 쿼리 로깅, 프로바이더 정보 트레이스
/// 
/// SQL 생성은 호출부가 담당한다.
/// </summary>
public sealed class ErpSqlHelper
{
	/// <summary>
	/// The only source of connections; its ProviderName is also written into every log line.
	/// </summary>
	private readonly IDbConnectionFactory _factory;
	/// <summary>
	/// Optional; when null, LogElapsed returns at once and the stopwatch is never stopped.
	/// </summary>
	private readonly ILogger<ErpSqlHelper>? _logger;


	public ErpSqlHelper(IDbConnectionFactory factory, ILogger<ErpSqlHelper>? logger = null)
	{
		// A null factory is rejected here, so later Create calls never see a null field.
		ArgumentNullException.ThrowIfNull(factory);
		_factory = factory;
		_logger = logger;
	}


	public string ProviderName => _factory.ProviderName;


	/// <summary>INSERT/UPDATE/DELETE 계열. 영향받은 행 수 반환.</summary>
	public async Task<int> ExecuteNonQueryAsync(
		string sql,
		IReadOnlyCollection<ErpSqlParameter>? parameters = null,
		int? commandTimeoutSeconds = null,
		CancellationToken cancellationToken = default)
	{
		ArgumentException.ThrowIfNullOrWhiteSpace(sql);

		// The stopwatch starts before the connection opens, so the logged time covers opening as
		// well as execution.
		var sw = Stopwatch.StartNew();
		await using var conn = _factory.Create();
		await conn.OpenAsync(cancellationToken).ConfigureAwait(false);

		await using var cmd = BuildCommand(conn, sql, parameters, commandTimeoutSeconds);
		// This is the provider's affected-row count; ADO.NET providers commonly report -1 for
		// statements that are not INSERT, UPDATE or DELETE.
		var rows = await cmd.ExecuteNonQueryAsync(cancellationToken).ConfigureAwait(false);
		LogElapsed("ExecuteNonQuery", sql, parameters, sw, $"rows={rows}");
		return rows;
	}


	/// <summary>스칼라 쿼리. T 변환이 실패하면 InvalidCastException.</summary>
	public async Task<T?> ExecuteScalarAsync<T>(
		string sql,
		IReadOnlyCollection<ErpSqlParameter>? parameters = null,
		int? commandTimeoutSeconds = null,
		CancellationToken cancellationToken = default)
	{
		ArgumentException.ThrowIfNullOrWhiteSpace(sql);

		var sw = Stopwatch.StartNew();
		await using var conn = _factory.Create();
		await conn.OpenAsync(cancellationToken).ConfigureAwait(false);

		await using var cmd = BuildCommand(conn, sql, parameters, commandTimeoutSeconds);
		// raw is null when the query returns no rows and DBNull when the first cell is NULL;
		// Coerce maps both to default(T).
		var raw = await cmd.ExecuteScalarAsync(cancellationToken).ConfigureAwait(false);
		LogElapsed("ExecuteScalar", sql, parameters, sw);
		return Coerce<T>(raw);
	}


	/// <summary>
	/// 결과 행을 Dictionary 기반 <see cref="ERP.Core.Models.ErpRow"/> 로 스트리밍한다.
	/// POCO 매핑 없이 컬럼 이름(case-insensitive) 으로 필드 접근 가능 (D-45).
	/// 스키마를 드러낼 필요가 있으면 <paramref name="onSchema"/> 콜백으로 받는다.
	/// </summary>
	public async IAsyncEnumerable<ERP.Core.Models.ErpRow> QueryAsync(
		string sql,
		IReadOnlyCollection<ErpSqlParameter>? parameters = null,
		int? commandTimeoutSeconds = null,
		Action<IReadOnlyList<string>, IReadOnlyList<string>?>? onSchema = null,
		[EnumeratorCancellation] CancellationToken cancellationToken = default)
	{
		ArgumentException.ThrowIfNullOrWhiteSpace(sql);

		var sw = Stopwatch.StartNew();
		await using var conn = _factory.Create();
		await conn.OpenAsync(cancellationToken).ConfigureAwait(false);

		await using var cmd = BuildCommand(conn, sql, parameters, commandTimeoutSeconds);
		await using var rdr = await cmd.ExecuteReaderAsync(cancellationToken).ConfigureAwait(false);

		// Column names are read once before the first row and reused as dictionary keys for every
		// row.
		var colCount = rdr.FieldCount;
		var names = new string[colCount];
		for (var i = 0; i < colCount; i++)
			names[i] = rdr.GetName(i);

		// Type names are fetched only when a callback is given. The callback runs during the first
		// MoveNextAsync, before any row is yielded.
		if (onSchema is not null)
		{
			var types = new string[colCount];
			for (var i = 0; i < colCount; i++)
				types[i] = rdr.GetDataTypeName(i);
			onSchema(names, types);
		}

		var count = 0;
		while (await rdr.ReadAsync(cancellationToken).ConfigureAwait(false))
		{
			// Keys match case-insensitively. If two columns share a name, such as Id and ID, the
			// later column's value overwrites the earlier one in the same row.
			var dic = new Dictionary<string, object?>(colCount, StringComparer.OrdinalIgnoreCase);
			for (var i = 0; i < colCount; i++)
				dic[names[i]] = rdr.IsDBNull(i) ? null : rdr.GetValue(i);
			yield return new ERP.Core.Models.ErpRow(dic);
			count++;
		}
		// This line is reached only if the consumer reads to the end, so early exits log nothing.
		LogElapsed("Query[ErpRow]", sql, parameters, sw, $"rows={count}");
	}


	/// <summary>
	/// 결과 행을 <paramref name="map"/> 으로 POCO 매핑해 IReadOnlyList 로 수집.
	/// 호출부가 스트리밍이 필요하면 <see cref="QueryStreamAsync{T}"/> 를 쓸 것.
	/// </summary>
	public async Task<IReadOnlyList<T>> QueryAsync<T>(
		string sql,
		Func<DbDataReader, T> map,
		IReadOnlyCollection<ErpSqlParameter>? parameters = null,
		int? commandTimeoutSeconds = null,
		CancellationToken cancellationToken = default)
	{
		ArgumentException.ThrowIfNullOrWhiteSpace(sql);
		ArgumentNullException.ThrowIfNull(map);

		var sw = Stopwatch.StartNew();
		var list = new List<T>(16);

		await using var conn = _factory.Create();
		await conn.OpenAsync(cancellationToken).ConfigureAwait(false);

		await using var cmd = BuildCommand(conn, sql, parameters, commandTimeoutSeconds);
		await using var rdr = await cmd.ExecuteReaderAsync(cancellationToken).ConfigureAwait(false);

		while (await rdr.ReadAsync(cancellationToken).ConfigureAwait(false))
		{
			// map is called once per row with the reader positioned on that row; the reader is
			// disposed when this method returns, so map has to copy values out rather than keep
			// the reader.
			list.Add(map(rdr));
		}

		LogElapsed("Query<T>", sql, parameters, sw, $"rows={list.Count} T={typeof(T).Name}");
		return list;
	}


	/// <summary>대량 결과를 메모리 없이 처리해야 할 때. yield 로 행 단위 전송.</summary>
	public async IAsyncEnumerable<T> QueryStreamAsync<T>(
		string sql,
		Func<DbDataReader, T> map,
		IReadOnlyCollection<ErpSqlParameter>? parameters = null,
		int? commandTimeoutSeconds = null,
		[EnumeratorCancellation] CancellationToken cancellationToken = default)
	{
		ArgumentException.ThrowIfNullOrWhiteSpace(sql);
		ArgumentNullException.ThrowIfNull(map);

		var sw = Stopwatch.StartNew();
		var count = 0;
		await using var conn = _factory.Create();
		await conn.OpenAsync(cancellationToken).ConfigureAwait(false);

		await using var cmd = BuildCommand(conn, sql, parameters, commandTimeoutSeconds);
		await using var rdr = await cmd.ExecuteReaderAsync(cancellationToken).ConfigureAwait(false);

		while (await rdr.ReadAsync(cancellationToken).ConfigureAwait(false))
		{
			// The consumer's work between yields runs while the connection and reader are still
			// open, so slow consumers hold the connection and add to the logged time.
			yield return map(rdr);
			count++;
		}
		// 스트리밍 완료 후 경과 로그 — 컨슈머가 조기 중단하면 찍히지 않는다.
		LogElapsed("QueryStream<T>", sql, parameters, sw, $"rows={count} T={typeof(T).Name}");
	}


	/// <summary>POCO 가 null 일 수 있는 단건 조회.</summary>
	public async Task<T?> QuerySingleOrDefaultAsync<T>(
		string sql,
		Func<DbDataReader, T> map,
		IReadOnlyCollection<ErpSqlParameter>? parameters = null,
		int? commandTimeoutSeconds = null,
		CancellationToken cancellationToken = default)
	{
		ArgumentException.ThrowIfNullOrWhiteSpace(sql);
		ArgumentNullException.ThrowIfNull(map);

		var sw = Stopwatch.StartNew();
		T? result = default;
		await using var conn = _factory.Create();
		await conn.OpenAsync(cancellationToken).ConfigureAwait(false);

		await using var cmd = BuildCommand(conn, sql, parameters, commandTimeoutSeconds);
		await using var rdr = await cmd.ExecuteReaderAsync(cancellationToken).ConfigureAwait(false);

		// Only the first row is read. Extra rows are ignored without error, and zero rows return
		// default(T).
		if (await rdr.ReadAsync(cancellationToken).ConfigureAwait(false))
		{
			result = map(rdr);
		}

		LogElapsed("QuerySingle<T>", sql, parameters, sw);
		return result;
	}


	/// <summary>
	/// 내부에서 명시적으로 Connection 을 한번만 열고 여러 작업을 묶고 싶을 때.
	/// Connection 은 이 delegate 내에서만 유효하다.
	/// </summary>
	public async Task<TResult> UseConnectionAsync<TResult>(
		Func<DbConnection, CancellationToken, Task<TResult>> work,
		CancellationToken cancellationToken = default)
	{
		ArgumentNullException.ThrowIfNull(work);
		await using var conn = _factory.Create();
		await conn.OpenAsync(cancellationToken).ConfigureAwait(false);
		// The connection is disposed once work's task completes, so the result must not depend on
		// it still being open, for example an unread reader.
		return await work(conn, cancellationToken).ConfigureAwait(false);
	}


	// ----------------------------------------------------------------
	// Internals
	// ----------------------------------------------------------------
	private static DbCommand BuildCommand(
		DbConnection conn,
		string sql,
		IReadOnlyCollection<ErpSqlParameter>? parameters,
		int? commandTimeoutSeconds)
	{
		var cmd = conn.CreateCommand();
		cmd.CommandText = sql;
		cmd.CommandType = CommandType.Text;
		// Null, zero or negative values leave the provider's default timeout in place.
		if (commandTimeoutSeconds is > 0)
			cmd.CommandTimeout = commandTimeoutSeconds.Value;

		if (parameters is not null)
		{
			foreach (var p in parameters)
			{
				var par = cmd.CreateParameter();
				par.ParameterName = p.Name;
				// A null value is sent as DBNull.Value, which ADO.NET uses for SQL NULL.
				par.Value = p.Value ?? DBNull.Value;
				par.Direction = p.Direction;
				// DbType and Size are set only when given; otherwise the provider infers them from
				// Value.
				if (p.DbType.HasValue) par.DbType = p.DbType.Value;
				if (p.Size.HasValue) par.Size = p.Size.Value;
				cmd.Parameters.Add(par);
			}
		}

		return cmd;
	}


	private static T? Coerce<T>(object? value)
	{
		// For T = int, a NULL result gives 0; for T = int?, it gives null.
		if (value is null || value is DBNull) return default;
		if (value is T typed) return typed;

		// Example: T = int? and raw is long 5. The target becomes int, ChangeType yields 5, and
		// the cast to int? succeeds. Inputs that cannot convert throw InvalidCastException,
		// FormatException or OverflowException.
		var targetType = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
		return (T?)Convert.ChangeType(value, targetType, System.Globalization.CultureInfo.InvariantCulture);
	}


	private void LogElapsed(
		string op,
		string sql,
		IReadOnlyCollection<ErpSqlParameter>? parameters,
		Stopwatch sw,
		string? extra = null)
	{
		if (_logger is null) return;
		// For iterators, the elapsed time stops here, so it includes the consumer's time between
		// rows.
		sw.Stop();
		var ms = sw.ElapsedMilliseconds;
		var pCount = parameters?.Count ?? 0;
		// SQL 전체는 로그 압박을 막기 위해 첫 120자만.
		var preview = sql.Length > 120 ? sql[..120] + "..." : sql;
		// Calls of 500 ms or more log at Information and faster ones at Debug; a 730 ms query logs
		// at Information. A 200-character SQL string appears as its first 120 characters followed
		// by "...".
		if (ms >= 500)
		{
			_logger.LogInformation(
				"ErpSqlHelper.{Op} {Provider} elapsed={Ms}ms params={P} extra={X} sql='{Sql}'",
				op, _factory.ProviderName, ms, pCount, extra ?? "", preview);
		}
		else
		{
			_logger.LogDebug(
				"ErpSqlHelper.{Op} {Provider} elapsed={Ms}ms params={P} extra={X} sql='{Sql}'",
				op, _factory.ProviderName, ms, pCount, extra ?? "", preview);
		}
	}
}
