/* Stand-in for COM's CoGetClassObject (ole32.dll), which Mono does not have. Mono's
 * DllImport("ole32.dll") finds this library as libole32.so beside the program. For the media
 * engine's CLSID it hands out a class factory with the IClassFactory2 vtable: RequestLicKey gives
 * a runtime key made for this process, and CreateInstanceLic creates the managed
 * LibMediaReveal.CMediaRevealImplClass through Mono's embedding API only when the key carries
 * that runtime key in every second character, from the second on. Everything else answers
 * CLASS_E_NOTLICENSED. Mono takes the function's return value as the interface pointer. */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>
#include <unistd.h>

typedef struct { uint32_t d1; uint16_t d2, d3; uint8_t d4[8]; } GUID;
typedef int32_t HRESULT;
typedef uint16_t *BSTR;
#define S_OK 0
#define E_NOINTERFACE ((HRESULT)0x80004002)
#define E_NOTIMPL ((HRESULT)0x80004001)
#define E_FAIL ((HRESULT)0x80004005)
#define CLASS_E_NOTLICENSED ((HRESULT)0x80040112)

/* Mono's embedding API, exported by the mono executable. */
typedef struct _MonoObject MonoObject;
extern void *mono_domain_get(void);
extern void *mono_image_loaded(const char *name);
extern void *mono_get_corlib(void);
extern void *mono_class_from_name(void *image, const char *name_space, const char *name);
extern MonoObject *mono_object_new(void *domain, void *klass);
extern void mono_runtime_object_init(MonoObject *obj);
extern void *mono_class_get_method_from_name(void *klass, const char *name, int param_count);
extern MonoObject *mono_runtime_invoke(void *method, void *obj, void **params, MonoObject **exc);
extern void *mono_object_unbox(MonoObject *obj);

static const GUID CLSID_MediaReveal = { 0xF2C6D893, 0xBECA, 0x443F, { 0x9A, 0xC6, 0x2E, 0xD8, 0x68, 0xF1, 0x87, 0x32 } };
static const GUID IID_IUnknown = { 0x00000000, 0x0000, 0x0000, { 0xC0, 0, 0, 0, 0, 0, 0, 0x46 } };
static const GUID IID_IClassFactory = { 0x00000001, 0x0000, 0x0000, { 0xC0, 0, 0, 0, 0, 0, 0, 0x46 } };
static const GUID IID_IClassFactory2 = { 0xB196B28F, 0xBAB4, 0x101A, { 0xB6, 0x9C, 0x00, 0xAA, 0x00, 0x34, 0x1D, 0x07 } };

static char runtime_key[17];

typedef struct Factory Factory;
typedef struct {
	HRESULT (*QueryInterface)(Factory *self, const GUID *riid, void **ppv);
	uint32_t (*AddRef)(Factory *self);
	uint32_t (*Release)(Factory *self);
	HRESULT (*CreateInstance)(Factory *self, void *outer, const GUID *riid, void **ppv);
	HRESULT (*LockServer)(Factory *self, int lock);
	HRESULT (*GetLicInfo)(Factory *self, void *info);
	HRESULT (*RequestLicKey)(Factory *self, uint32_t reserved, BSTR *key);
	HRESULT (*CreateInstanceLic)(Factory *self, void *outer, void *reserved, const GUID *riid, BSTR key, void **ppv);
} FactoryVtbl;
struct Factory { const FactoryVtbl *vtbl; };

static int is_factory_iid(const GUID *riid)
{
	return !memcmp(riid, &IID_IUnknown, sizeof(GUID)) || !memcmp(riid, &IID_IClassFactory, sizeof(GUID))
		|| !memcmp(riid, &IID_IClassFactory2, sizeof(GUID));
}

static HRESULT QueryInterface(Factory *self, const GUID *riid, void **ppv)
{
	*ppv = is_factory_iid(riid) ? self : NULL;
	return *ppv ? S_OK : E_NOINTERFACE;
}
static uint32_t AddRef(Factory *self) { return 1; }
static uint32_t Release(Factory *self) { return 1; }
static HRESULT LockServer(Factory *self, int lock) { return S_OK; }
static HRESULT GetLicInfo(Factory *self, void *info) { return E_NOTIMPL; }

static HRESULT CreateInstance(Factory *self, void *outer, const GUID *riid, void **ppv)
{
	*ppv = NULL;
	return CLASS_E_NOTLICENSED;
}

static HRESULT RequestLicKey(Factory *self, uint32_t reserved, BSTR *key)
{
	size_t i, n;
	uint32_t *len;
	if (!runtime_key[0]) {
		srand((unsigned)time(NULL) ^ (unsigned)getpid());
		snprintf(runtime_key, sizeof runtime_key, "%08X%08X", (unsigned)rand(), (unsigned)getpid());
	}
	n = strlen(runtime_key);
	/* A BSTR: the byte length in the 4 bytes before the characters, and a 0 after them. */
	len = malloc(4 + 2 * n + 2);
	if (!len)
		return E_FAIL;
	*len = (uint32_t)(2 * n);
	*key = (BSTR)(len + 1);
	for (i = 0; i <= n; i++)
		(*key)[i] = (uint16_t)runtime_key[i];
	return S_OK;
}

static HRESULT CreateInstanceLic(Factory *self, void *outer, void *reserved, const GUID *riid, BSTR key, void **ppv)
{
	size_t i, n = strlen(runtime_key), len = key ? ((uint32_t *)key)[-1] / 2 : 0;
	void *image, *marshal, *method;
	MonoObject *engine, *exc = NULL, *unknown;
	*ppv = NULL;
	if (n == 0 || len == 0 || len % 2)
		return CLASS_E_NOTLICENSED;
	for (i = 0; i < len / 2; i++)
		if (key[2 * i + 1] != (uint16_t)runtime_key[i % n])
			return CLASS_E_NOTLICENSED;
	image = mono_image_loaded("Stubs");
	if (!image)
		return E_FAIL;
	engine = mono_object_new(mono_domain_get(), mono_class_from_name(image, "LibMediaReveal", "CMediaRevealImplClass"));
	mono_runtime_object_init(engine);
	marshal = mono_class_from_name(mono_get_corlib(), "System.Runtime.InteropServices", "Marshal");
	method = mono_class_get_method_from_name(marshal, "GetIUnknownForObject", 1);
	unknown = mono_runtime_invoke(method, NULL, (void **)&engine, &exc);
	if (exc)
		return E_FAIL;
	*ppv = *(void **)mono_object_unbox(unknown);
	return S_OK;
}

static const FactoryVtbl factory_vtbl = {
	QueryInterface, AddRef, Release, CreateInstance, LockServer, GetLicInfo, RequestLicKey, CreateInstanceLic
};
static Factory factory = { &factory_vtbl };

void *CoGetClassObject(const GUID *rclsid, uint32_t context, void *server_info, const GUID *riid)
{
	if (memcmp(rclsid, &CLSID_MediaReveal, sizeof(GUID)) || !is_factory_iid(riid))
		return NULL;
	return &factory;
}
