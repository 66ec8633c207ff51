/*
 * Stores entities of one type as BSON documents in one LiteDB collection, converting each way with
 * the mapper passed in. AddOrUpdate scans every document, maps it back and compares it with
 * Equals, so the equality of T decides which stored document is replaced. When nothing matches, it
 * inserts instead.
 */
using LiteDB;
using System.Collections.Generic;
using System.Linq;

namespace Get.Common.Cache;

// Entities need no id member: each document keeps LiteDB's own _id, which never leaves this class.
public class LiteDatabaseCollection<T>
{
    private readonly ILiteCollection<BsonDocument> _documents;
    private readonly BsonMapper _mapper;

    public LiteDatabaseCollection(ILiteCollection<BsonDocument> documents, BsonMapper mapper)
    {
        _documents = documents;
        _mapper = mapper;
    }

    public List<T> GetAllEntities() => _documents.FindAll().Select(ToEntity).ToList();

    public void Add(T entity) => _documents.Insert(_mapper.ToDocument(entity));

    public void AddOrUpdate(T entity)
    {
        var stored = _documents.FindAll().FirstOrDefault(document => Equals(ToEntity(document), entity));
        var newDocument = _mapper.ToDocument(entity);
        if (stored is null)
        {
            _documents.Insert(newDocument);
            return;
        }

        // Copying the stored _id makes Update overwrite that same document rather than a new one.
        newDocument["_id"] = stored["_id"];
        _documents.Update(newDocument);
    }

    public void RemoveAll() => _documents.DeleteAll();

    private T ToEntity(BsonDocument document) => _mapper.ToObject<T>(document);
}
